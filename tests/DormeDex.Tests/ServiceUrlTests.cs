using DormeDex.Constants;
using DormeDex.Models;
using Xunit;

namespace DormeDex.Tests;

public class ServiceUrlTests
{
    [Fact]
    public void EndpointTemplatesTakeTheirCallersArguments()
    {
        AppConstants.Profile = new Root { values = new Values { paxtoken = "tok", programcode = "TMC" } };
        var url = AppConstants.ApiUrl.BaseAPIUrl + string.Format(AppConstants.ApiUrl.GetAccountSummary + "&username={2}", "tok", "TMC", "member1");
        Assert.EndsWith("accountsummary?paxtoken=tok&programcode=TMC&username=member1", url);
    }
}
