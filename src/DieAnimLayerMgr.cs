/*
 * Hands out layer indices that cycle from 1 to 8, shared through one lazily created instance.
 */
using System.Security.Cryptography;
using LitJson;

//死亡动画层级管理器
public class DieAnimLayerMgr
{
    //当前层级索引
    int _curLayerIndex;
    //最大层级索引
    int _maxLayerIndex = 8;


    static DieAnimLayerMgr _instance;
    public DieAnimLayerMgr()
    {
    }

    public static DieAnimLayerMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DieAnimLayerMgr();
            }
            return _instance;
        }
    }

    //取下一个层级索引
    public int NextLayerIndex()
    {
        _curLayerIndex++;
        // The index starts at 0, so the first call returns 1, and after 8 it wraps back to 1, so 0
        // is never returned.
        if (_curLayerIndex > _maxLayerIndex)
        {
            _curLayerIndex = 1;
        }
        return _curLayerIndex;
    }
}
