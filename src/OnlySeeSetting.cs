/*
 * Holds two plain settings, a site count starting at 1 and a test name starting at "1", with no
 * change notification.
 */
namespace PelveTro
{
    public class OnlySeeSetting
    {
        private int currentSiteCount = 1;
        public int CurrentSiteCount
        {
            get { return currentSiteCount; }
            set { currentSiteCount = value; }
        }
        private string testName = "1";
        public string TestName
        {
            get { return testName; }
            set { testName = value; }
        }
    }
}
