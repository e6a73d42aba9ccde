/*
 * Checks that UpdateAdapter returns false for null and for an adapter equal in value to the cached
 * one, and true for a new or changed adapter. GetAdapter keeps returning the stored instance after
 * an equal one is passed.
 */
using Intel.Mobile.WiMAXCU.SDKInterop;
using Xunit;

namespace Intel.Mobile.WiMAXCU.ServicePublisher.Tests
{
   public class AdaptersCacheTests
   {
      [Fact]
      public void UpdateAdapterTellsWhetherTheAdapterChanged()
      {
         WiMAXAdapter adapter = new WiMAXAdapter { MACAddress = "00-11-22-33-44-55", SWVersion = "1.0" };
         Assert.False(AdaptersCache.UpdateAdapter(null));
         Assert.True(AdaptersCache.UpdateAdapter(adapter));
         Assert.False(AdaptersCache.UpdateAdapter(new WiMAXAdapter { MACAddress = "00-11-22-33-44-55", SWVersion = "1.0" }));
         Assert.Same(adapter, AdaptersCache.GetAdapter());

         WiMAXAdapter radioOn = new WiMAXAdapter { MACAddress = "00-11-22-33-44-55", SWVersion = "1.0", SoftwareRadioOn = true };
         Assert.True(AdaptersCache.UpdateAdapter(radioOn));
         Assert.Same(radioOn, AdaptersCache.GetAdapter());
      }
   }
}
