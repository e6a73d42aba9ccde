/*
 * Table checks of the plain rules: address validity, the link-quality-to-bars mapping at each band
 * edge, and raising an event by name through reflection.
 */
using Intel.Mobile.WiMAXCU.Common;
using Intel.Mobile.WiMAXCU.SDKInterop;
using Xunit;

namespace Intel.Mobile.WiMAXCU.ServicePublisher.Tests
{
   public class RulesTests
   {
      [Theory]
      [InlineData("192.0.2.2", true)]
      [InlineData(null, false)]
      [InlineData("", false)]
      [InlineData("not an address", false)]
      [InlineData("192.0.2", false)]
      [InlineData("192.0.2.256", false)]
      [InlineData("fd00::2", false)]
      [InlineData("0.0.0.0", false)]
      [InlineData("169.254.10.1", false)]
      public void IsValidIPAddressAcceptsOnlyAnAddressAnAdapterHolds(string ipAddress, bool valid)
      {
         Assert.Equal(valid, MiscUtilities.IsValidIPAddress(ipAddress));
      }



      /// <summary>
      /// Rows sit on band edges: 20 and 21 straddle the first step, 80 and 81 the last, and 100
      /// stays at five.
      /// </summary>
      [Theory]
      [InlineData(0u, SIGNAL_BARS.SIGNAL_BARS_NONE)]
      [InlineData(1u, SIGNAL_BARS.SIGNAL_BARS_ONE)]
      [InlineData(20u, SIGNAL_BARS.SIGNAL_BARS_ONE)]
      [InlineData(21u, SIGNAL_BARS.SIGNAL_BARS_TWO)]
      [InlineData(80u, SIGNAL_BARS.SIGNAL_BARS_FOUR)]
      [InlineData(81u, SIGNAL_BARS.SIGNAL_BARS_FIVE)]
      [InlineData(100u, SIGNAL_BARS.SIGNAL_BARS_FIVE)]
      public void MapLinkQualityToSignalBarsGivesABarForEachStarted20Percent(uint linkQuality, SIGNAL_BARS bars)
      {
         Assert.Equal(bars, WiMAXSP.MapLinkQualityToSignalBars(linkQuality));
      }



      [Fact]
      public void GenerateSPEventCallsTheSubscribersOfTheNamedEvent()
      {
         int raised = 0;
         System.Action onValid = () => raised++;
         WiMAXSP.Singleton.OnIPAddressIsValid += onValid;
         Eventing.GenerateSPEvent("WiMAXSP.OnIPAddressIsValid", WiMAXSP.Singleton, new object[0]);
         WiMAXSP.Singleton.OnIPAddressIsValid -= onValid;
         Assert.Equal(1, raised);

         // With no subscriber left the event's field is null, so raising it again calls nothing.
         Eventing.GenerateSPEvent("WiMAXSP.OnIPAddressIsValid", WiMAXSP.Singleton, new object[0]);
         Assert.Equal(1, raised);
      }
   }
}
