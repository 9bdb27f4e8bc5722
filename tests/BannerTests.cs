using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BannerTests : GameHarness
{
    const string Banner = "Canvas/UIMain/Banner";
    static Image BannerImage => Scene.FindPath(Banner).GetComponent<Image>();

    [Theory]
    [InlineData("1 2")]
    [InlineData("1 missing 2")]
    public void TheBannerShowsTheServedPicturesInTurnAndOpensTheShownOnesStore(string pictures)
    {
        // Port 0 takes any free port, and the name "missing" lists an ad that has no picture.
        var server = new AdServer(0, pictures.Split(' '));
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        try
        {
            Start();
            Wait(0.1f);
            Assert.True(BannerImage.enabled);
            // Each served picture is as many pixels wide as its number, so comparing bytes tells
            // which ad is on show.
            Assert.Equal(AdServer.BlankPng(1, 1), BannerImage.sprite.texture.bytes);
            Wait(4f);
            Assert.Equal(AdServer.BlankPng(2, 2), BannerImage.sprite.texture.bytes);
            Click("Canvas/UIMain/SignInPlane/CloseButton");
            Click(Banner);
            Assert.Contains("[open] https://store.example/app/2", output.ToString());
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void WithNoServerTheBannerStaysHidden()
    {
        // This finds a port that was just freed, so the proxy points where nothing answers.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        Start();
        Wait(1f);
        Assert.False(BannerImage.enabled);
        Assert.True(Active("Canvas/UIMain/TopPlane"));
    }
}
