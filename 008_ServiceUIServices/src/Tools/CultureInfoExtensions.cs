using System.Globalization;

namespace ServiceUI.Services.Tools
{
    public static class CultureInfoExtensions
    {
            /// <summary>
            /// Cultures match when equal or linked through parents. "fr-FR" matches "fr", "fr"
            /// matches "fr-FR", and siblings "fr-FR" and "fr-BE" match, but "fr" and "de" do not.
            /// </summary>
            public static bool MatchesWith(this CultureInfo cultureInfo, CultureInfo matchCandidate)
            {
                // Invariant matches only invariant. This also stops the recursion at the root.
                if (cultureInfo.Equals(CultureInfo.InvariantCulture) && !matchCandidate.Equals(CultureInfo.InvariantCulture))
                {
                    return false;
                }

                if (!cultureInfo.Equals(matchCandidate))
                {
                    if (cultureInfo.Parent.Equals(CultureInfo.InvariantCulture) || !cultureInfo.Parent.MatchesWith(matchCandidate))
                    {
                        if (matchCandidate.Parent.Equals(CultureInfo.InvariantCulture) || !cultureInfo.MatchesWith(matchCandidate.Parent))
                        {
                            if (!cultureInfo.Parent.Equals(CultureInfo.InvariantCulture) && !matchCandidate.Parent.Equals(CultureInfo.InvariantCulture))
                            {
                                return cultureInfo.Parent.MatchesWith(matchCandidate.Parent);
                            }

                            return false;
                        }
                    }
                }

                return true;
            }
    }
}
