/*
 * Window that, on Init, writes GlobalText.TousuText1 to TousuText5 into the direct child labels
 * named Text1 to Text5.
 */
using UnityEngine;
public class MainTouSu : BaseWin
{
    public override void Init()
    {
        base.Init();
        // Only direct children are searched; a missing name leaves its text unset, and children
        // with other names are ignored.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform ct = transform.GetChild(i);
            if (ct.name.Equals("Text1"))
            {
                ct.GetComponent<UILabel>().text = GlobalText.TousuText1;
            }
            else if (ct.name.Equals("Text2"))
            {
                ct.GetComponent<UILabel>().text = GlobalText.TousuText2;
            }
            else if (ct.name.Equals("Text3"))
            {
                ct.GetComponent<UILabel>().text = GlobalText.TousuText3;
            }
            else if (ct.name.Equals("Text4"))
            {
                ct.GetComponent<UILabel>().text = GlobalText.TousuText4;
            }
            else if (ct.name.Equals("Text5"))
            {
                ct.GetComponent<UILabel>().text = GlobalText.TousuText5;
            }
        }
    }
}
