using System;
using System.Device.Gpio;

namespace draveza.toolkit.Devices.Gpio
{
    /// <summary>
    /// Wraps a GpioController built with the parameterless constructor, so pin numbers follow that
    /// controller's default numbering scheme.
    /// </summary>
    public class ConcreteGpioController : IGpioController
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public ConcreteGpioController()
        {
            //Initialisation de l'objet contrôleur GPIO
            _gpioController = new GpioController();
        }
        
        /// <summary>
        /// Ouvre et configure une broche GPIO pour une utilisation.
        /// Toutes les functions des broches GPIO utilisent des numéros de broches logiques
        /// numérotés par le mode de numérotation spécifié dans le GpioController constructeur.
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>
        /// <param name="mode">GPIO Operating Mode.</param>
        public void OpenPin(int pinNumber, PinMode mode)
        {
            _gpioController.OpenPin(pinNumber, mode);
        }

        /// <summary>
        /// Écrit une valeur sur une sortie GPIO spécifiée.
        /// Toutes les functions des broches GPIO utilisent des numéros de broches logiques numérotés par le mode
        /// de numérotation spécifié dans le GpioController constructeur.
        /// Une exception est levée si pinNumber n'a pas été ouvert ou si la broche n'est pas configurée en mode sortie.
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>
        /// <param name="value">Valeur de sortie souhaitée pour l'ensemble de l'E / S.</param>
        public void Write(int pinNumber, PinValue value)
        {
            // PinValue converts implicitly from bool, so true or false can be passed directly.
            _gpioController.Write(pinNumber, value);
        }
        
        /// <summary>
        /// Disposer des ressources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Enregistrer une callback pour évenement lorsque la valeur change d'une broche GPIO.
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>
        /// <param name="eventTypes">Combinaison de types de changement de valeurs surveillés.</param>
        /// <param name="callback">Le gestionnaire à utiliser lorsque l'événement se produit.</param>
        public void RegisterCallbackForPinValueChangedEvent(int pinNumber, PinEventTypes eventTypes, PinChangeEventHandler callback)
        {
            _gpioController.RegisterCallbackForPinValueChangedEvent(pinNumber, eventTypes, callback);
        }
        
        /// <summary>
        /// Désenregistrer une callback pour évenement lorsque la valeur change d'une broche GPIO.
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>        
        /// <param name="callback">Le gestionnaire à utiliser lorsque l'événement se produit.</param>
        public void UnregisterCallbackForPinValueChangedEvent(int pinNumber, PinChangeEventHandler callback)
        {
            _gpioController.UnregisterCallbackForPinValueChangedEvent(pinNumber, callback);
        }
        
        /// <summary>
        /// Retourne true si la broche GPIO est déjà ouverte.
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>
        /// <returns>true if the pin is open</returns>
        public bool IsPinOpen(int pinNumber)
        {
            // Reports the state of the underlying controller. Pins opened elsewhere on another
            // controller are not seen here.
            return _gpioController.IsPinOpen(pinNumber);
        }
        
        /// <summary>
        /// Ferme la broche et libère toutes les ressources liées
        /// </summary>
        /// <param name="pinNumber">Numéro de broche où se trouve le GPIO.</param>
        public void ClosePin(int pinNumber)
        {
            _gpioController.ClosePin(pinNumber);
        }
        
        #region Private fonctions
        /// <summary>
        /// Disposer des ressources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released on the disposing == false path. The controller is disposed only
            // through the public Dispose.
            if (!disposing || _gpioController == null) return;
            _gpioController.Dispose();
        }
        #endregion
        
        #region Private datas
        /// <summary>
        /// Assigned once in the constructor and never reassigned.
        /// </summary>
        private GpioController _gpioController;
        #endregion Private datas
    }
}
