/// <summary>
/// How an update of a folder ended (VelnetraRes.updateOver).
/// </summary>
public enum loadoverType
{
	verNone,       //不更新
	verHaveUpdate, //一小时内已更新
	verHotErr,     //版本服务器出错
	verZero,       //服务器版本为0,清除本地文件
	verSame,       //版本相同
	verErr,        //版本列表出错,或有文件没下载成功
	verUpdate,     //已下载更新
	verDel         //只删除了文件
}
