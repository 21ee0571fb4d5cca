using Xunit;

namespace LanvoTix.Tests
{
    public class StaticPageTests
    {
        [Fact]
        public void MedicalMonitoringPageOpensOnTheBootstrapMaster()
        {
            string html = new Browser().Get("DaltaVia/contentPages/CentralStation/MedicalMonitoring.aspx");
            Assert.Contains("<h1>Medical Monitoring</h1>", html);
            Assert.Contains("__VIEWSTATE", html);
        }
    }
}
