namespace GoogleMobileAds.Api.Mediation
{
    using System.Collections.Generic;

    /// <summary>
    /// Ad Mob mediation extras.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Gets the extras.
        /// </summary>
        /// <value>Represents the extra bundle for sending extra information to adapters.</value>
        public Dictionary<string, string> Extras { get; protected set; }

        /// <summary>
        /// Gets the android mediation extra builder class name.
        /// This variable is public because the MediationExtrasBuilderClassName is
        /// to be set by a subclass that is be in a different assembly, since each subclass
        /// will reside in the corresponding mediation adapter's assembly.
        /// </summary>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Gets the ios mediation extra builder class name.
        /// This variable is public because the MediationExtrasBuilderClassName is
        /// to be set by a subclass that is be in a different assembly, since each subclass
        /// will reside in the corresponding mediation adapter's assembly.
        /// </summary>
        public abstract string IOSMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Every subclass starts with an empty Extras map, so Extras is never null unless a
        /// subclass replaces it through the protected setter.
        /// </summary>
        public MediationExtras()
        {
            // Entries are plain string pairs. Readers get this same dictionary, so entries added
            // later are visible to them.
            this.Extras = new Dictionary<string, string>();
        }
    }
}
