/*
 * Exit window: refreshes its child DailyAwardsUI each time it is enabled and exits via
 * CallJavaManager.
 */
using UnityEngine;

public class ExitUIControler : BaseWin
{
   public override void Init()
    {
		base.Init();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        this.GetComponentInChildren<DailyAwardsUI>().Init(null,null,0);
    }

    public void Exit()
    {
        CallJavaManager.Instance.Exit();
    }
}
