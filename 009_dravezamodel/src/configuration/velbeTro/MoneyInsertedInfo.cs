namespace draveza.model.configuration.velbeTro
{
    public class MoneyInsertedInfo
    {
        public enum MoneySource
        {
            Coin,
            Bill
        }

        /// <summary>
        /// Source has no string converter, so it serializes as a number: Coin is 0 and Bill is 1.
        /// </summary>
        public MoneySource Source { get; set; }
        public int Data { get; set; }
    }
}
