/*
 * Abstract base for mediation extras: a string key/value dictionary plus the Android and iOS
 * builder class names, which each subclass supplies.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
        public MediationExtras()
        {
            Extras = new Dictionary<string, string>();
        }

        public abstract string AndroidMediationExtraBuilderClassName { get; }

        public abstract string IOSMediationExtraBuilderClassName { get; }

        public Dictionary<string, string> Extras { get; protected set; }
    }
}
