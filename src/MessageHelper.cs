/*
 * Drives the message layer from the Unity main thread: it registers itself with HttpManager on
 * start, polls the message work every frame, and closes both sockets on quit.
 */
using UnityEngine;

public class MessageHelper : MonoBehaviour
{
    private void Start()
    {
        HttpManager.Init(this);
    }
    private void Update()
    {
        MessageManage.OnConnected();  //每一帧判断
        MessageManage.OnClosed();    //处理关闭的socket 关闭的socket是另一个线程连接中断的结果
        MessageManage.pre_Decode();   //先解析数据包
    }

    void OnApplicationQuit()
    {
        // Either socket may never have been created, so each is checked before closing.
        if (MessageManage.Socket_Game != null)
        {
            MessageManage.Socket_Game.Close();
            MessageManage.Socket_Game.ExitAPP();
        }
        if (MessageManage.Socket_Role != null)
        {
            MessageManage.Socket_Role.Close();
            MessageManage.Socket_Role.ExitAPP();
        }
    }
}
