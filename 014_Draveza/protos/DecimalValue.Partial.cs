// Hand-written companion of custom_types.proto: callers assign and read DecimalValue as decimal.
namespace Draveza.Protos.CustomTypes
{
    public partial class DecimalValue
    {
        private const decimal NanoFactor = 1_000_000_000m;

        public DecimalValue(long units, int nanos)
        {
            Units = units;
            Nanos = nanos;
        }

        /// <summary>
        /// A null value reads as 0.
        /// </summary>
        public static implicit operator decimal(DecimalValue value)
            => value == null ? 0m : value.Units + value.Nanos / NanoFactor;

        public static implicit operator DecimalValue(decimal value)
        {
            // Truncation keeps units and nanos the same sign: -1.25 gives -1 and -250000000;
            // digits past the ninth decimal are rounded.
            var units = decimal.ToInt64(decimal.Truncate(value));
            var nanos = decimal.ToInt32(decimal.Round((value - units) * NanoFactor));
            return new DecimalValue(units, nanos);
        }
    }
}
