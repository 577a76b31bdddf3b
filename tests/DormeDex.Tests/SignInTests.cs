using DormeDex.Resources.String;
using Xunit;

namespace DormeDex.Tests;

public class SignInTests : AppTest
{
    [Theory]
    [InlineData("9000000001", "Champ@123", "HomePage")]
    [InlineData("9000000002", "Guru@1234", "HomePage")]
    [InlineData("9000000003", "Rebor@123", "HomePage")]
    [InlineData("7000000001", "Sales@123", "LandingPage")]
    public void J1_EachRoleSignsInToItsPage(string user, string password, string page)
    {
        SignIn(user, password);
        Assert.Equal(page, PageName);
    }

    [Fact]
    public void J1_EmptyFieldsAndAWrongPasswordAreRefused()
    {
        SignIn("9000000001", "");
        Assert.Contains(AppResources.LoginPageAlertAllFieldsRequired, Shown());
        var mark = Phone.Log.Count;
        SignIn("9000000001", "wrong");
        Assert.Equal("LoginPage", PageName);
        Assert.Contains("password", Shown(mark), StringComparison.OrdinalIgnoreCase);
    }
}
