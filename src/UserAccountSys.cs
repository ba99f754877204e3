/// <summary>
/// Sends account requests over HTTP and turns the replies into a single static notification. Each
/// request method builds a oneForm from 10000, a per-request number and
/// Global_Variable.links_list.HttpUrl, adds its form fields and hands it to
/// HttpManager.SendHttpMessage. The matching CallBack_ method takes the finished oneForm and reads
/// Return.text into an HttpData envelope; when the envelope's status is 0, it reads the payload
/// into one of the nested VoBase classes. Each callback then raises event_useraccount, if it has
/// listeners, with the status, an integer naming the operation, an optional string array of
/// returned values and, for nick changes only, a Bonus array.
/// </summary>
public class UserAccountSys
{
    /// <summary>
    /// Reply payload of the init request. A value of 1 in tel or card sets the matching flag in
    /// CallBack_InitAccountSys, and any other value clears it.
    /// </summary>
    public class accountinit : VoBase
    {
        public int tel;
        public int card;

        public override MyJson.IJsonNode Serialized()
        {
            MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
            jsonNode_Object["tel"] = new MyJson.JsonNode_ValueNumber(this.tel);
            jsonNode_Object["card"] = new MyJson.JsonNode_ValueNumber(this.card);
            return jsonNode_Object;
        }

        public override void Unserialized(MyJson.IJsonNode json)
        {
            MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
            if (jsonNode_Object.ContainsKey("tel") && !jsonNode_Object["tel"].IsNull())
            {
                this.tel = (int)(jsonNode_Object["tel"] as MyJson.JsonNode_ValueNumber);
            }
            if (jsonNode_Object.ContainsKey("card") && !jsonNode_Object["card"].IsNull())
            {
                this.card = (int)(jsonNode_Object["card"] as MyJson.JsonNode_ValueNumber);
            }
        }
    }

    /// <summary>
    /// Reply payload of a nick change: the accepted nick and an optional array of Bonus entries.
    /// </summary>
    public class modifynick : VoBase
    {
        public string unick;
        public Bonus[] bonus;

        public override MyJson.IJsonNode Serialized()
        {
            MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
            jsonNode_Object["unick"] = new MyJson.JsonNode_ValueString(this.unick);
            if (this.bonus != null)
            {
                MyJson.JsonNode_Array jsonNode_Array = new MyJson.JsonNode_Array();
                for (int i = 0; i < this.bonus.Length; i++)
                {
                    // A null slot is written as a null marker, which keeps indexes aligned with
                    // the array.
                    jsonNode_Array.Add((this.bonus[i] == null) ? jsonNull() : this.bonus[i].Serialized());
                }
                jsonNode_Object["bonus"] = jsonNode_Array;
            }
            else
            {
                jsonNode_Object["bonus"] = jsonNull();
            }
            return jsonNode_Object;
        }

        public override void Unserialized(MyJson.IJsonNode json)
        {
            MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
            if (jsonNode_Object.ContainsKey("unick") && !jsonNode_Object["unick"].IsNull())
            {
                this.unick = (jsonNode_Object["unick"] as MyJson.JsonNode_ValueString);
            }
            if (jsonNode_Object.ContainsKey("bonus") && !jsonNode_Object["bonus"].IsNull())
            {
                MyJson.JsonNode_Array jsonNode_Array = jsonNode_Object["bonus"] as MyJson.JsonNode_Array;
                // The array keeps the JSON length and positions: null elements stay null at their
                // index. So [b, null] yields a two-slot array with bonus[1] null, unlike the list
                // types elsewhere that skip nulls.
                this.bonus = new Bonus[jsonNode_Array.Count];
                for (int i = 0; i < this.bonus.Length; i++)
                {
                    if (!jsonNode_Array[i].IsNull())
                    {
                        Bonus bonus = new Bonus();
                        bonus.Unserialized(jsonNode_Array[i] as MyJson.JsonNode_Object);
                        this.bonus[i] = bonus;
                    }
                }
            }
        }
    }

    public class bindingphone : VoBase
    {
        public string utel;

        /// <summary>
        /// Reply payload of phone binding, holding only the phone number.
        /// </summary>
        public override MyJson.IJsonNode Serialized()
        {
            MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
            jsonNode_Object["utel"] = new MyJson.JsonNode_ValueString(this.utel);
            return jsonNode_Object;
        }

        public override void Unserialized(MyJson.IJsonNode json)
        {
            MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
            if (jsonNode_Object.ContainsKey("utel") && !jsonNode_Object["utel"].IsNull())
            {
                this.utel = (jsonNode_Object["utel"] as MyJson.JsonNode_ValueString);
            }
        }
    }

    /// <summary>
    /// Reply payload of a real-name check: the card number and the name.
    /// </summary>
    public class realnameauthentication : VoBase
    {
        public string ucard;
        public string utname;

        public override MyJson.IJsonNode Serialized()
        {
            MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
            jsonNode_Object["ucard"] = new MyJson.JsonNode_ValueString(this.ucard);
            jsonNode_Object["utname"] = new MyJson.JsonNode_ValueString(this.utname);
            return jsonNode_Object;
        }

        public override void Unserialized(MyJson.IJsonNode json)
        {
            MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
            if (jsonNode_Object.ContainsKey("ucard") && !jsonNode_Object["ucard"].IsNull())
            {
                this.ucard = (jsonNode_Object["ucard"] as MyJson.JsonNode_ValueString);
            }
            if (jsonNode_Object.ContainsKey("utname") && !jsonNode_Object["utname"].IsNull())
            {
                this.utname = (jsonNode_Object["utname"] as MyJson.JsonNode_ValueString);
            }
        }
    }

    /// <summary>
    /// Reply payload of a password change, holding only upwd.
    /// </summary>
    public class changepwd : VoBase
    {
        public string upwd;

        public override MyJson.IJsonNode Serialized()
        {
            MyJson.JsonNode_Object jsonNode_Object = new MyJson.JsonNode_Object();
            jsonNode_Object["upwd"] = new MyJson.JsonNode_ValueString(this.upwd);
            return jsonNode_Object;
        }

        public override void Unserialized(MyJson.IJsonNode json)
        {
            MyJson.JsonNode_Object jsonNode_Object = json as MyJson.JsonNode_Object;
            if (jsonNode_Object.ContainsKey("upwd") && !jsonNode_Object["upwd"].IsNull())
            {
                this.upwd = (jsonNode_Object["upwd"] as MyJson.JsonNode_ValueString);
            }
        }
    }

    /// <summary>
    /// Raised with (status, operation, values, bonus). The operations are 0 init, 1 nick, 2 bind
    /// phone, 3 password, 4 real name and 5 unbind phone. Status 1 is set locally when Return is
    /// null; otherwise the status comes from the parsed reply.
    /// </summary>
    public static event Event_UserAccount event_useraccount;

    public static void InitAccountSys()
    {
        // The request carries no fields beyond what the oneForm constructor sets.
        oneForm msg = new oneForm(10000, 11, null, Global_Variable.links_list.HttpUrl);
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_InitAccountSys(oneForm msg)
    {
        HttpData httpData = new HttpData();
        UserAccountSys.accountinit accountinit = new UserAccountSys.accountinit();
        if (msg.Return == null)
        {
            httpData.status = 1;
        }
        else
        {
            // The reply text is parsed into the envelope first. The status, not whether data is
            // present, decides whether the payload is read.
            httpData.Unserialized(msg.Return.text);
            if (httpData.status == 0)
            {
                accountinit.Unserialized(httpData.data);
                // The flags change only on status 0: with tel 1 and card 0 the account gets isTel
                // true and isCard false, and on any failure both keep their earlier values.
                Global_Variable.curr_account_isTel = (accountinit.tel == 1);
                Global_Variable.curr_account_isCard = (accountinit.card == 1);
            }
        }
        // Unlike the other callbacks, this one passes no values, only the status.
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(httpData.status, 0, null, null);
        }
    }

    public static void ModifyNick(string unick)
    {
        oneForm msg = new oneForm(10000, 5, null, Global_Variable.links_list.HttpUrl);
        // The nick is sent as given; the value passed to listeners on success is the one read back
        // from the reply.
        msg.ADDField("unick", unick);
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_ModifyNick(oneForm msg)
    {
        // p starts null and is filled only on status 0, so listeners can test it for null to
        // detect failure.
        string[] p = null;
        HttpData httpData = new HttpData();
        UserAccountSys.modifynick modifynick = new UserAccountSys.modifynick();
        if (msg.Return == null)
        {
            httpData.status = 1;
        }
        else
        {
            httpData.Unserialized(msg.Return.text);
            if (httpData.status == 0)
            {
                modifynick.Unserialized(httpData.data);
                p = new string[]
                {
                    modifynick.unick
                };
                // On success the event is raised here with the nick and the bonus array and the
                // method returns, so the shared call below runs only on failure, with null values
                // and no bonus.
                if (UserAccountSys.event_useraccount != null)
                {
                    UserAccountSys.event_useraccount(httpData.status, 1, p, modifynick.bonus);
                }
                return;
            }
        }
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(httpData.status, 1, p, null);
        }
    }

    public static void BindingPhoneNumber(string utel)
    {
        oneForm msg = new oneForm(10000, 7, null, Global_Variable.links_list.HttpUrl);
        msg.ADDField("utel", utel);
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_BindingPhoneNumber(oneForm msg)
    {
        string[] p = null;
        HttpData httpData = new HttpData();
        UserAccountSys.bindingphone bindingphone = new UserAccountSys.bindingphone();
        if (msg.Return == null)
        {
            httpData.status = 1;
        }
        else
        {
            httpData.Unserialized(msg.Return.text);
            if (httpData.status == 0)
            {
                bindingphone.Unserialized(httpData.data);
                // The single value is the phone number echoed in the reply, not the utel argument
                // that BindingPhoneNumber sent.
                p = new string[]
                {
                    bindingphone.utel
                };
            }
        }
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(httpData.status, 2, p, null);
        }
    }

    public static void RealNameAuthentication(string name, string card)
    {
        oneForm msg = new oneForm(10000, 8, null, Global_Variable.links_list.HttpUrl);
        // Name and card number go out as utname and ucard, and the callback returns them in the
        // same order, name first.
        msg.ADDField("utname", name);
        msg.ADDField("ucard", card);
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_RealNameAuthentication(oneForm msg)
    {
        string[] p = null;
        HttpData httpData = new HttpData();
        UserAccountSys.realnameauthentication realnameauthentication = new UserAccountSys.realnameauthentication();
        if (msg.Return == null)
        {
            httpData.status = 1;
        }
        else
        {
            httpData.Unserialized(msg.Return.text);
            if (httpData.status == 0)
            {
                realnameauthentication.Unserialized(httpData.data);
                p = new string[]
                {
                    realnameauthentication.utname,
                    realnameauthentication.ucard
                };
            }
        }
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(httpData.status, 4, p, null);
        }
    }

    /// <summary>
    /// All three values are sent as MD5 digests through JalrevexPwdMd5: "upwd" carries new1,
    /// "urepwd" the repeated new2 and "uold" old.
    /// </summary>
    public static void ChangePassword(string new1, string new2, string old)
    {
        oneForm msg = new oneForm(10000, 9, null, Global_Variable.links_list.HttpUrl);
        msg.ADDField("upwd", MessageDate.JalrevexPwdMd5(new1));
        msg.ADDField("urepwd", MessageDate.JalrevexPwdMd5(new2));
        msg.ADDField("uold", MessageDate.JalrevexPwdMd5(old));
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_ChangePassword(oneForm msg)
    {
        string[] p = null;
        HttpData httpData = new HttpData();
        UserAccountSys.changepwd changepwd = new UserAccountSys.changepwd();
        if (msg.Return == null)
        {
            httpData.status = 1;
        }
        else
        {
            httpData.Unserialized(msg.Return.text);
            if (httpData.status == 0)
            {
                changepwd.Unserialized(httpData.data);
                // The second slot is always null, so listeners receive a two-element array holding
                // only the upwd value from the reply.
                p = new string[]
                {
                    changepwd.upwd,
                    null
                };
            }
        }
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(httpData.status, 3, p, null);
        }
    }

    public static void UnBindingPhoneNumber(string utel)
    {
        // Unbinding sends the number under the same utel field as binding; only the second oneForm
        // argument tells the two requests apart.
        oneForm msg = new oneForm(10000, 10, null, Global_Variable.links_list.HttpUrl);
        msg.ADDField("utel", utel);
        HttpManager.SendHttpMessage(msg);
    }

    public static void CallBack_UnBindingPhoneNumber(oneForm msg)
    {
        // Only the envelope status is read; no payload is parsed, and listeners always get null
        // values.
        HttpData data = new HttpData();
        if (msg.Return == null)
        {
            data.status = 1;
        }
        else
        {
            data.Unserialized(msg.Return.text);
        }
        string[] p = null;
        if (UserAccountSys.event_useraccount != null)
        {
            UserAccountSys.event_useraccount(data.status, 5, p, null);
        }
    }
}
