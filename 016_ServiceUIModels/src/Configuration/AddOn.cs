using System;

namespace ServiceUI.Models.Configuration
{
    /// <summary>
    /// Order gives the sort key: Prewash is 0, Softener is 1, and any other name is 2, with names
    /// matched ignoring case.
    /// </summary>
    public class AddOn
    {
        public const string SANITIZER = "Sanitizer";
        public const string PREWASH = "Prewash";
        public const string SOFTENER = "Softener";
        public int Order
        {
            get
            {
                return
                    Name switch
                    {
                        var n when string.Equals(n, PREWASH, StringComparison.OrdinalIgnoreCase) => 0,
                        var n when string.Equals(n, SOFTENER, StringComparison.OrdinalIgnoreCase) => 1,
                        _ => 2
                    };
            }
        }
        public string Name { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// Equality uses Name alone, compared case-sensitively unlike Order. Price is ignored, so
        /// the hash code must also follow Name.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is AddOn other && other.Name == this.Name;
        }

        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }
    }
}
