/*
 * Drives the photo page through its buttons: it sets gold and diamonds, picks a pose, opens the
 * camera, captures a frame, then saves it as a PNG or shares it through FB. OpenCam must run
 * before Capture, since Capture only presses the shutter on the already open photo_cam page.
 * FB.NextError and FB.NextCancelled cover the failed and cancelled login paths.
 */
using System.IO;
using System.Reflection;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class PhotoTests : MakeupBase
{
    /// <summary>
    /// Root path of the camera page that Capture, the pic panel buttons and the assertions are
    /// built on.
    /// </summary>
    const string P = "/photo_cam";

    /// <summary>
    /// Presses the shutter and runs 20 frames so the pic panel and its texture are in place before
    /// a test asserts on them.
    /// </summary>
    void Capture()
    {
        Bt(P, "gui/bt_cam");
        Frames(20);
    }

    void OpenCam()
    {
        // Clears FacebookInit's private static isInit through reflection, so each opening of the
        // camera starts with Facebook marked as not initialised.
        typeof(FacebookInit).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Open("bt_photo");
        Bt("/photo_page", "gui/bt_cam");
    }

    [Fact]
    public void Photo_PoseCaptureSaveAndShare()
    {
        Open("bt_photo");
        game_player._instance.set_value_int("gold", 120, true);
        game_player._instance.set_value_int("dia", 7, true);
        Bt("/photo_page", "gui/bt_begin");
        Frames(2);
        // The labels show the values set before bt_begin was pressed, read two frames later.
        Assert.Equal("120", Get<UILabel>("/photo_page/photo_gui/gold").text);
        Assert.Equal("7", Get<UILabel>("/photo_page/photo_gui/dia").text);
        Assert.Equal(3, Find("/photo_page/photo_gui/root").transform.childCount);
        Assert.Equal("Heart hands", Get<UILabel>("/photo_page/photo_gui/root/190002/name").text);
        // Selecting booth 19 still leaves three pose entries under root.
        Send("/photo_page/photo_gui", "select", "/photo_page/photo_gui/booths/19");
        Assert.Equal(3, Find("/photo_page/photo_gui/root").transform.childCount);
        // Clicking entry 190002 plays girl01_photo02 and swaps photo_gui for the plain gui.
        Send("/photo_page/photo_gui/root/190002", "click", "/photo_page/photo_gui/root/190002");
        Frames(2);
        Assert.True(Get<Animation>("/girl01").IsPlaying("girl01_photo02"));
        Assert.True(On("/photo_page/gui") && !On("/photo_page/photo_gui"));

        OpenCam();
        Capture();
        Assert.True(On(P + "/pic"));
        Texture tex = Get<UITexture>(P + "/pic/tex").mainTexture;
        // The captured texture is expected to be 2048 pixels high.
        Assert.Equal(2048, tex.height);
        Bt(P, "pic/bt_save");
        Assert.Equal("Photo saved", Prompt);
        string png = Assert.Single(Directory.GetFiles(Dir, "*.png"));
        // Assert.Single proves exactly one PNG landed in Dir, and its first four bytes must be the
        // PNG file signature.
        Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(png)[..4]);
        Assert.False(On(P + "/pic"));

        // A second capture is needed because saving closed the pic panel.
        Capture();
        Bt(P, "pic/bt_share");
        Assert.Equal("Shared on Facebook", Prompt);
        Assert.Single(FB.Photos);
        Assert.Single(FB.Posts);
        Assert.False(On("/loading/gui"));
    }

    [Fact]
    public void Photo_ShareFailures()
    {
        OpenCam();
        Capture();
        // Makes FB's next call fail, so the share ends on the failure prompt with no photo stored
        // and the loading overlay hidden.
        FB.NextError = "login refused";
        Bt(P, "pic/bt_share");
        Assert.Equal("Facebook sharing failed", Prompt);
        Assert.False(On("/loading/gui"));
        Assert.Empty(FB.Photos);

        // After cancelling the picture and closing the prompt, sharing again still fails and still
        // stores no photo.
        Bt(P, "pic/bt_canel");
        Bt("/sys", "prompt/close");
        Bt(P, "pic/bt_share");
        Assert.Equal("Facebook sharing failed", Prompt);
        Assert.False(On("/loading/gui"));
        Assert.Empty(FB.Photos);

        // a cancelled login is no login: the next share asks again
        OpenCam();
        Capture();
        FB.NextCancelled = true;
        Bt(P, "pic/bt_share");
        Assert.Equal("Facebook sharing failed", Prompt);
        Bt(P, "pic/bt_share");
        Assert.Equal("Shared on Facebook", Prompt);
        Assert.Single(FB.Photos);
    }
}
