using ServiceUI_interface_tests;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using SeleniumExtras.WaitHelpers;


namespace ServiceUI_interface_tests
{   
    public class WashChoice
    {
        /// <summary>
        /// Walks the washer screens in a fixed order: machine type, load weight, temperature, then
        /// the add-on questions. machineWeight and machineTemperature are element ids, such as
        /// "choice_3" and "choice_40".
        /// </summary>
        public static void ChoiceWasher (ChromeDriver driver, string machineWeight, string machineTemperature, bool? prewash, bool sanitizer, bool? softener)
        {
            // "atl" has to be clicked before "wash", and the weight and temperature ids are only
            // looked up after both screens.
            Utils.WaitAndClickOnElement(driver, ElementType.Id, "atl"); //Автоматическая стиральная машина
            Utils.WaitAndClickOnElement(driver, ElementType.Id, "wash"); //Стиральная машина

            Utils.WaitAndClickOnElement(driver, ElementType.Id, machineWeight); //Выбор веса белья
            Utils.WaitAndClickOnElement(driver, ElementType.Id, machineTemperature);    //Выбор температуры
            // Null means the prewash question is not answered at all, with no click. Programs 1-3
            // pass null here.
            if (prewash != null)
            {
                // Prewash, sanitizer and softener all use the same two ids, "add_addon" and
                // "ignore_addon". Each click answers whichever question is on screen, so
                // reordering these blocks would answer the wrong question.
                if (prewash.Value) Utils.WaitAndClickOnElement(driver, ElementType.Id, "add_addon");
                else Utils.WaitAndClickOnElement(driver, ElementType.Id, "ignore_addon");
            }                            
                // The sanitizer question is always answered, whatever prewash was.
                if (sanitizer)
                    Utils.WaitAndClickOnElement(driver, ElementType.Id, "add_addon"); //Санитайзер (добавляет предварительное полоскание, добавление которого выбор апдейтится)
                                                                                      //и соответственно 2-ю фазу полоскания и отжима
                else
                        Utils.WaitAndClickOnElement(driver, ElementType.Id, "ignore_addon");
                    // Softener is answered only when it is not null and sanitizer was declined.
                    // When sanitizer is true, the softener argument has no effect.
                    if (softener != null && !sanitizer)
                    {
                        if ((bool)softener) Utils.WaitAndClickOnElement(driver, ElementType.Id, "add_addon"); //Кондиционер (добавляет таймер, доп. полоскание таймера, сбор, слив конденсатора)
                        else Utils.WaitAndClickOnElement(driver, ElementType.Id, "ignore_addon");
                    }
        }

        /// <summary>
        /// i is expected to be 1 to 15. Any other value matches no case, so nothing is clicked and
        /// no error is raised.
        /// </summary>
        public static void ChoiceProgram (int i, ChromeDriver driver)
        {
            {
                switch (i)
                {
                    // Case comments read: program letter; weight id suffix; temperature id suffix;
                    // add-on choices.
                    case 1: //A; 3; 15; (prewash – 0/1; sanitizer – 0; softener – 0)
                        ChoiceProgram1(driver);
                        break;
                    case 2: //B; 3; 15; (prewash – 0/1; sanitizer – 0; softener – 1)
                        ChoiceProgram2(driver);
                        break;
                    case 3: //E; 3; 15; (sanitizer – 1)
                        ChoiceProgram3(driver);
                        break;
                    case 4: //A; 3; 40; (prewash – 0; softener – 0; sanitizer – 1)
                        ChoiceProgram4(driver);
                        break;
                    case 5: //B; 3; 40; (prewash – 0; softener – 1; sanitizer – 0)
                        ChoiceProgram5(driver);
                        break;
                    case 6: //C; 3; 40; (prewash – 1; softener – 0; sanitizer – 0)
                        ChoiceProgram6(driver);
                        break;
                    case 7: //D; 3; 40; (prewash – 0; softener – 0; sanitizer – 1) 
                        ChoiceProgram7(driver);
                        break;
                    case 8: //F; 3; 40; (prewash – 1; softener – 1; sanitizer – 0)
                        ChoiceProgram8(driver);
                        break;
                    case 9: //G; 3; 40; (prewash – 1; sanitizer – 1; softener – 0)
                        ChoiceProgram9(driver);
                        break;
                    case 10: //H; 3; 60; (prewash – 0; softener – 0; sanitizer – 0)
                        ChoiceProgram10(driver);
                        break;
                    case 11: //I; 3; 60; (prewash – 0; softener – 1; sanitizer – 0)
                        ChoiceProgram11(driver);
                        break;
                    case 12: //J; 3; 60; (prewash – 1; softener – 0; sanitizer – 0)
                        ChoiceProgram12(driver);
                        break;
                    case 13: //K; 3; 60; (prewash – 0; softener – 0; sanitizer – 1) 
                        ChoiceProgram13(driver);
                        break;
                    case 14: //L; 3; 60; (prewash – 1; softener – 1; sanitizer – 0)
                        ChoiceProgram14(driver);
                        break;
                    case 15: //M; 3; 60; (prewash – 1; softener – 0; sanitizer – 1)
                        ChoiceProgram15(driver);
                        break;
                }
            }
        }

        /// <summary>
        /// Programs 1-3 use "choice_15" and pass null for prewash, so only the sanitizer and
        /// softener questions are answered.
        /// </summary>
        public static void ChoiceProgram1 (ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_15", null, false, false);
        }

        public static void ChoiceProgram2(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_15", null, false, true);
        }

        public static void ChoiceProgram3(ChromeDriver driver)
        {
            // Softener is null, but with sanitizer true it would not be answered anyway.
            ChoiceWasher(driver, "choice_3", "choice_15", null, true, null);
        }

        public static void ChoiceProgram4(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", false, true, null);
        }

        public static void ChoiceProgram5(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", false, false, true);
        }

        public static void ChoiceProgram6(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", true, false, false);
        }

        public static void ChoiceProgram7(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", false, true, null);
        }

        public static void ChoiceProgram8(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", true, false, true);
        }

        public static void ChoiceProgram9(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_40", true, true, false);
        }

        public static void ChoiceProgram10(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", false, false, false);
        }

        public static void ChoiceProgram11(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", false, false, true);
        }

        public static void ChoiceProgram12(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", true, false, false);
        }

        public static void ChoiceProgram13(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", false, true, null);
        }

        public static void ChoiceProgram14(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", true, false, true);
        }

        public static void ChoiceProgram15(ChromeDriver driver)
        {
            ChoiceWasher(driver, "choice_3", "choice_60", true, true, null);
        }
    }   
}
