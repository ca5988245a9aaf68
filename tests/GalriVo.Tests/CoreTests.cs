using GalriVo.Core.Services;
using Xunit;

namespace GalriVo.Tests
{
    public class CoreTests
    {
        [Fact]
        public void ServiceReturnIsOkOnlyWithoutAnyFailureFlag()
        {
            Assert.True(ServiceReturns.Ok.IsOk());
            Assert.True(ServiceReturns.None.IsOk());
            Assert.False((ServiceReturns.Ok | ServiceReturns.Error).IsOk());
            Assert.False((ServiceReturns.Error | ServiceReturns.AsyncTaskFaulted).IsOk());
            Assert.False(ServiceReturns.AsyncTaskCancellationRequested.IsOk());
            Assert.True((ServiceReturns.Error | ServiceReturns.AsyncTaskFaulted).Contains(ServiceReturns.Error));
        }
    }
}
