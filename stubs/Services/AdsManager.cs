// Ad service stand-in: the ad service is not rebuilt. No ad ever plays, so AdStarted stays false unless a
// test sets it.
using Core.Utils;

namespace Core.Ads
{
    public class AdsManager : MonoSingleton<AdsManager>
    {
        public bool AdStarted { get; set; }

        protected override void Init()
        {
        }
    }
}
