/*
 * Account records holding a uid, a name and an lqd flag, and a list of them paired with onlystr.
 */
using System.Collections.Generic;

public class Account
{
    public int uid;
    public string uname;
    // 推广员标志 0-是  1-否
    public int lqd;
}

public class AccountList
{
    public List<Account> accountlist = new List<Account>();
    public string onlystr;
}
