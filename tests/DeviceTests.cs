/*
 * Device-level tests that drive the game through a Game object, made either by Game.InRoom() or
 * with its own data folder or check address. Run feeds it text commands (tap, drag, pinch, pan,
 * send with an object name and a message, orientation, pause, resume, wait) and returns the text
 * they print. Show returns one object's state as text, and the assertions match fragments of it,
 * with Game.Number and Game.Vector pulling numbers out. Each Game is disposed by its using
 * declaration when the test ends, and one test also runs a local TCP listener so the connection
 * check gets an answer.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class DeviceTests
{
    [Fact]
    public void The_coins_start_at_1000_and_what_is_earned_or_spent_lasts_between_starts()
    {
        using Game first = Game.InRoom();
        // The coin count is read from the text of the object named Money.
        Assert.Contains("text \"1000\"", first.Show("Money"));
        // The three steps change the balance by +300 in total, 1000 to 1300; the test checks only
        // that total, not what each step adds or takes away.
        first.Run("send ZenvirixManager DodajCoine", "tap item0_3", "tap item0_3");
        Assert.Contains("text \"1300\"", first.Show("Money"));

        using Game second = first.Restart();
        Assert.Contains("text \"1300\"", second.Show("Money"));
    }

    [Fact]
    public void The_doll_spins_under_a_finger_and_in_photo_mode_two_fingers_zoom_or_drag_it_within_bounds_until_a_double_tap()
    {
        using Game game = Game.InRoom();
        // (0.000, 0.000, 0.000, 1.000) is how the identity rotation prints with the stub
        // Quaternion's three decimals, so any spin from the drag changes that text.
        game.Run("drag DevojkaHolder 100 0");
        Assert.DoesNotContain("rotation (0.000, 0.000, 0.000, 1.000)", game.Show("Postolje"));

        // Before photo mode, a pinch must leave the field of view at 18.00.
        game.Run("pinch 400");
        Assert.Contains("fov 18.00", game.Show("Main Camera"));
        // After ShowThumb the same pinch must narrow the view below 15.
        game.Run("send PhoneCamera ShowThumb", "pinch 400");
        float zoomed = Game.Number(game.Show("Main Camera"), "fov");
        Assert.True(zoomed < 15);
        // A negative pinch must widen the view again, so fov rises above the zoomed value.
        game.Run("pinch -150");
        Assert.True(Game.Number(game.Show("Main Camera"), "fov") > zoomed);

        // Two fingers moving together drag the doll, which stops at its bounds.
        game.Run("pan 300 0", "pan 0 100");
        float[] doll = Game.Vector(game.Show("Postolje"), "position");
        // The narrow ranges, 0.1 wide for x and 0.2 for y, allow for rounding of the position
        // where the doll stopped.
        Assert.InRange(doll[0], -5.8f, -5.7f);
        Assert.InRange(doll[1], 26.1f, 26.3f);

        // Two taps in a row must restore both the 18.00 field of view and the doll's position
        // (-6.50, 26.05, 30.00).
        game.Run("tap DevojkaHolder", "tap DevojkaHolder");
        Assert.Contains("fov 18.00", game.Show("Main Camera"));
        Assert.Contains("position (-6.50, 26.05, 30.00)", game.Show("Postolje"));
        // Once HideThumb ends photo mode, pinching no longer changes the field of view.
        game.Run("send PhoneCamera HideThumb", "pinch 400");
        Assert.Contains("fov 18.00", game.Show("Main Camera"));
    }

    [Fact]
    public void The_phone_camera_shows_switches_mirrors_freezes_a_frame_and_returns()
    {
        using Game game = Game.InRoom();
        Assert.Contains("CameraPlay: inactive", game.Show("CameraPlay"));
        game.Run("send PhoneCamera ShowThumb");
        Assert.Contains("CameraPlay: active", game.Show("CameraPlay"));

        // The permission message is sent before ResizeMaxThumb, and the wait gives the live
        // picture time to appear.
        game.Run("send ZenvirixCMS OnPermissionStatus GRANTED#CAMERA", "send PhoneCamera ResizeMaxThumb", "wait 0.5");
        string live = game.Show("PhoneCamera");
        Assert.Contains("PhoneCamera: active renderer on material Kamera color RGBA(1.000, 1.000, 1.000, 1.000) texture Front camera", live);
        // 17.78 matches 10 × 1280 / 720, the stub screen's height-to-width ratio; the negative x
        // goes with the front camera in portrait.
        Assert.Contains("scale (-10.00, 17.78, 20.00)", live);
        Assert.Contains("Interfejs splash ekran_6: active", game.Show("Interfejs splash ekran_6"));
        Assert.Contains("animation stopped", game.Show("Main Camera2"));

        // Each orientation or camera change flips the sign of x or y, while the sizes stay 10,
        // 17.78 and 20.
        game.Run("orientation right");
        Assert.Contains("scale (10.00, -17.78, 20.00)", game.Show("PhoneCamera"));
        game.Run("send PhoneCamera SwitchCamera", "wait 0.5");
        Assert.Contains("texture Back camera", game.Show("PhoneCamera"));
        Assert.Contains("scale (-10.00, -17.78, 20.00)", game.Show("PhoneCamera"));
        game.Run("orientation left", "wait 0.1");
        Assert.Contains("scale (10.00, 17.78, 20.00)", game.Show("PhoneCamera"));

        game.Run("send PhoneCamera TakeSnapshot", "wait 0.5");
        // The Texture2D name carries its size, 360x640, half the stub screen's 720 by 1280 on each
        // side.
        Assert.Contains("renderer on material Kamera color RGBA(1.000, 1.000, 1.000, 1.000) texture Texture2D 360x640", game.Show("PhoneCamera"));

        game.Run("send Blic opaliBlic");
        // The flash's animator is in its Blic state just after opaliBlic and back to idle 0.5
        // later.
        Assert.Contains("animator Blic", game.Show("Blic"));
        game.Run("wait 0.5");
        Assert.Contains("animator idle", game.Show("Blic"));

        // Shrinking the thumbnail hides the camera picture and the splash object and starts the
        // Main Camera2 animation again.
        game.Run("send PhoneCamera ResizeMinThumb", "wait 0.1");
        Assert.Contains("PhoneCamera: inactive", game.Show("PhoneCamera"));
        Assert.Contains("Interfejs splash ekran_6: inactive", game.Show("Interfejs splash ekran_6"));
        Assert.Contains("animation playing", game.Show("Main Camera2"));
    }

    [Fact]
    public void Dragging_an_item_of_the_vertical_list_moves_it_on_with_momentum()
    {
        using Game game = Game.InRoom();
        // Index 1 of the vector is the list's y position.
        float start = Game.Vector(game.Show("Lista predmeta"), "position")[1];
        game.Run("drag Item lista_1 0 100");
        float released = Game.Vector(game.Show("Lista predmeta"), "position")[1];
        // The list must already have moved up by release and keep moving during the following 0.5
        // wait.
        Assert.True(released > start);
        game.Run("wait 0.5");
        Assert.True(Game.Vector(game.Show("Lista predmeta"), "position")[1] > released);
    }

    [Fact]
    public void Animation_events_open_the_coin_shop_to_taps_hide_BUY_and_leave_the_reset_buttons_on_forward()
    {
        using Game game = Game.InRoom();
        // The shop's collider starts off and is on only after the tapped item sequence and its
        // waits have finished.
        Assert.Contains("collider off", game.Show("InApp1"));
        game.Run("tap Haljine", "wait 0.2", "tap item0_1", "tap item0_1", "wait 0.6");
        Assert.Contains("InApp1: active collider on", game.Show("InApp1"));

        game.Run("tap Majice", "wait 0.2", "tap item0_2", "tap item0_2", "wait 0.2");
        // The BUY renderer is on 0.2 after the second tap and off 0.2 later, and its text child is
        // hidden with it.
        Assert.Contains("BUY: active renderer on", game.Show("item0_2/BUY"));
        game.Run("wait 0.2");
        Assert.Contains("BUY: active renderer off", game.Show("item0_2/BUY"));
        Assert.Contains("BUY tekst: active text \"Buy\" size 0.0100 renderer off", game.Show("item0_2/BUY/BUY tekst"));

        // Its clip plays forward only, so the reset buttons stay on.
        game.Run("send ResetDugmici DisableResetButton", "wait 0.1");
        Assert.Contains("ResetDugmici: active", game.Show("ResetDugmici"));
    }

    [Fact]
    public void The_like_button_shows_until_liked_and_the_page_opens_in_the_browser_only_if_the_app_did_not()
    {
        using Game game = Game.InRoom();
        Assert.Contains("LikeFacebook: inactive", game.Show("LikeFacebook"));
        game.Run("send FacebookManager SetActiveLikeFacebook true");
        Assert.Contains("LikeFacebook: active", game.Show("LikeFacebook"));

        // Left alone for 1.3, the page opens both through the app address and then in the browser.
        string opened = game.Run("send FacebookManager otvaranjeStranice https://page.example/", "wait 1.3");
        Assert.Contains("open url: fb://page/", opened);
        Assert.Contains("open url: https://page.example/", opened);

        // With a pause and resume during the wait, the message is printed and the browser address
        // is not opened.
        string app = game.Run("send FacebookManager otvaranjeStranice https://page.example/", "pause", "wait 1.3", "resume", "wait 0.2");
        Assert.Contains("ima facebook aplikaciju trebalo bi", app);
        Assert.DoesNotContain("open url: https://page.example/", app);

        string data = Directory.CreateTempSubdirectory("dressup").FullName;
        // This line uses the stub PlayerPrefs format, type, key and value separated by tabs, so
        // LikeStranica loads as the integer 1.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "i\tLikeStranica\t1\n");
        using Game liked = new Game(data: data);
        // With that saved value the like button must stay hidden even when asked to show.
        liked.Run("wait 3.5", "send FacebookManager SetActiveLikeFacebook true");
        Assert.Contains("LikeFacebook: inactive", liked.Show("LikeFacebook"));
    }

    [Fact]
    public void Notices_queue_one_after_another_and_the_internet_check_says_when_there_is_no_connection()
    {
        using Game game = Game.InRoom();
        game.Run("send SystemMessaging RegularMessage first notice", "send SystemMessaging RegularMessage second notice");
        // The first notice is still shown 1.5 later, and the second replaces it by 2.5.
        Assert.Contains("text \"first notice\"", game.Show("Poruka tekst"));
        game.Run("wait 1.5");
        Assert.Contains("text \"first notice\"", game.Show("Poruka tekst"));
        game.Run("wait 1");
        Assert.Contains("text \"second notice\"", game.Show("Poruka tekst"));

        // The check must report "No Connection!" in this game.
        game.Run("wait 2", "send SystemMessaging CheckForInternetConnection");
        Assert.Contains("text \"No Connection!\"", game.Show("Poruka tekst"));

        // A server on this machine answers the check.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        Thread answer = new Thread(() =>
        {
            using TcpClient client = server.AcceptTcpClient();
            using NetworkStream stream = client.GetStream();
            // The thread accepts one client, reads the request line and answers with a minimal
            // HTTP 200 whose two-byte body is "ok".
            new StreamReader(stream).ReadLine();
            stream.Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
        });
        answer.Start();
        using Game online = new Game(checkUrl: "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
        online.Run("wait 3.5", "send SystemMessaging CheckForInternetConnection", "wait 0.2");
        // Join waits up to 10000 ms and fails the test if the request never reached the listener;
        // afterwards the notice text must be empty.
        Assert.True(answer.Join(10000));
        Assert.Contains("text \"\"", online.Show("Poruka tekst"));
        server.Stop();
    }
}
