/*
 * Checks the account requests end to end against StandInServer. Each test sends a request through
 * UserAccountSys, runs frames until event_useraccount fires, and compares that event as one line
 * of text. The constructor hosts the scene before it subscribes OnAccount. Dispose removes the
 * handler from the static event so that the handler does not outlive its test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class AccountTests : IDisposable
{
    private Scene scene = new Scene();
    private List<string> events = new List<string>();

    public AccountTests()
    {
        scene.Host();
        UnityEngine.PlayerLoop.RunFrame();
        UserAccountSys.event_useraccount += OnAccount;
    }

    public void Dispose()
    {
        UserAccountSys.event_useraccount -= OnAccount;
        scene.Dispose();
    }

    /// <summary>
    /// Renders an event as "status action params", with "bonus n" appended only when the bonus
    /// array is non-null. A null array or a null entry prints "null". For example, status 0, action
    /// 1, {"name"} and an empty bonus array give "0 1 name bonus 0".
    /// </summary>
    private void OnAccount(int status, int action, string[] p, Bonus[] bonus)
    {
        events.Add(status + " " + action + " " + (p == null ? "null" : string.Join(",", p.Select(s => s ?? "null"))) + (bonus == null ? "" : " bonus " + bonus.Length));
    }

    /// <summary>
    /// The count is taken before sending, so only an event raised after this call satisfies the
    /// wait, and the last entry is that new event.
    /// </summary>
    private string Next(Action send)
    {
        int count = events.Count;
        send();
        Assert.True(Scene.RunUntil(() => events.Count > count));
        return events.Last();
    }

    [Fact]
    public void AccountRequestsReachTheServerAndRaiseTheirEvents()
    {
        // The server's tel and card flags start false, so the first init reports neither.
        Assert.Equal("0 0 null", Next(UserAccountSys.InitAccountSys));
        Assert.False(Global_Variable.curr_account_isTel || Global_Variable.curr_account_isCard);

        Assert.Equal("0 1 name bonus 0", Next(() => UserAccountSys.ModifyNick("name")));
        // An empty nick fails the server's required-field check, which answers status 1, and the
        // event carries status 1 with no parameters.
        Assert.Equal("1 1 null", Next(() => UserAccountSys.ModifyNick("")));
        Assert.Equal("0 2 13800000000", Next(() => UserAccountSys.BindingPhoneNumber("13800000000")));
        Assert.Equal("0 4 张三,110", Next(() => UserAccountSys.RealNameAuthentication("张三", "110")));
        // Binding and real-name authentication set the server's flags, so this second init must
        // now report both.
        Next(UserAccountSys.InitAccountSys);
        Assert.True(Global_Variable.curr_account_isTel && Global_Variable.curr_account_isCard);

        // The event's first parameter is the new password hashed with JalrevexPwdMd5, and its
        // second is null; the next assertion shows the repeat and old passwords travel as
        // getMd5Hash.
        Assert.Equal("0 3 " + MessageDate.JalrevexPwdMd5("new1") + ",null", Next(() => UserAccountSys.ChangePassword("new1", "new2", "old")));
        Assert.Equal((GameMath.getMd5Hash("new2"), GameMath.getMd5Hash("old")), (scene.server.LastFields["urepwd"], scene.server.LastFields["uold"]));
        Assert.Equal("10000", scene.server.LastFields["cmd"]);

        // Unbinding clears the server's tel flag, which the following init must reflect.
        Assert.Equal("0 5 null", Next(() => UserAccountSys.UnBindingPhoneNumber("13800000000")));
        Next(UserAccountSys.InitAccountSys);
        Assert.False(Global_Variable.curr_account_isTel);
    }

    [Fact]
    public void TheNextUrlIsTriedAndNoAnswerReportsStatusOne()
    {
        // A free port with no listener refuses the connection, so the request must move on to the
        // second URL to succeed.
        string closed = "http://127.0.0.1:" + Scene.FreePort() + "/";
        Global_Variable.links_list.HttpUrl = new[] { closed, scene.Url("") };
        Assert.Equal("0 2 139", Next(() => UserAccountSys.BindingPhoneNumber("139")));

        // With only the refusing URL, each action from 0 to 5 must report status 1 and null
        // parameters.
        Global_Variable.links_list.HttpUrl = new[] { closed };
        Assert.Equal("1 0 null", Next(UserAccountSys.InitAccountSys));
        Assert.Equal("1 1 null", Next(() => UserAccountSys.ModifyNick("n")));
        Assert.Equal("1 2 null", Next(() => UserAccountSys.BindingPhoneNumber("1")));
        Assert.Equal("1 3 null", Next(() => UserAccountSys.ChangePassword("a", "a", "b")));
        Assert.Equal("1 4 null", Next(() => UserAccountSys.RealNameAuthentication("a", "b")));
        Assert.Equal("1 5 null", Next(() => UserAccountSys.UnBindingPhoneNumber("1")));
    }

    [Fact]
    public void TheShareListComesFromTheServer()
    {
        Assert.False(ShareManage.GetCanShare(1));
        // The server returns share.json as the data of 10002/113; its entries have types 1 and 5.
        scene.Write("share.json", System.Text.Encoding.UTF8.GetBytes("{\"list\":[{\"type\":1,\"title\":\"t\"},{\"type\":5,\"title\":\"邀请\"}]}"));
        ShareManage.Http_Send_10002_113();
        Assert.True(Scene.RunUntil(() => ShareManage.ShareData != null));
        // The entry is reached by its type, 5, not by its position in the list.
        Assert.Equal("邀请", ShareManage.ShareData.list[5].title);
        Assert.True(ShareManage.GetCanShare(1));
        Assert.False(ShareManage.GetCanShare(2));

        // A failed reload must only log "err = " with no exception, and the list loaded before
        // stays in use.
        Global_Variable.links_list.HttpUrl = new[] { "http://127.0.0.1:" + Scene.FreePort() + "/" };
        ShareManage.Http_Send_10002_113();
        Assert.True(Scene.RunUntil(() => scene.log.ToString().Contains("err = ")));
        Assert.DoesNotContain("Exception", scene.log.ToString());
        Assert.True(ShareManage.GetCanShare(1));
    }
}
