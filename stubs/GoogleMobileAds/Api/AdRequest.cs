// Stand-in for the Google Mobile Ads Unity plug-in's ad request: it carries nothing (own code).
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
