/*
 * Wraps a network callback so that it is skipped when its target MonoBehaviour has been destroyed.
 */
using System;
using MiniJson;
using UnityEngine;

/// <summary>
/// 使用普通类是为了可以检测绑定到继承自MonoBehaviour的对象的委托那个已经被销毁
/// 这样可以防止因为对象被销毁后委托还没有被清理导致后面调用的时候出现空指针
/// </summary>
public class NetCallbackFun
{
    public delegate void NetDelegate(JsonValue json);
    private NetDelegate netDelegate_;

    public NetCallbackFun(NetDelegate netDelegate)
    {
        netDelegate_ = netDelegate;
    }

    public void Call(JsonValue json)
    {
        if (netDelegate_ != null)
        {
            if (netDelegate_.Target != null)
            {
                MonoBehaviour mb = null;
                try
                {
                    mb = (MonoBehaviour)netDelegate_.Target;
                }
                catch (Exception)
                {
                    netDelegate_(json);
                    return;
                }
                // Unity's == treats a destroyed MonoBehaviour as null, so a destroyed target is
                // not called; a target that is not a MonoBehaviour fails the cast above and is
                // called directly.
                if (mb != null)
                {
                        netDelegate_(json);

                }
                
            }
            else
            {
                netDelegate_(json);
            }
        }
    }
}
