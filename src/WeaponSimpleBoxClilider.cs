/*
 * On enable, the assigned 2D box collider is turned on only while the shop panel is open.
 */
using UnityEngine;
using LitJson;

public class WeaponSimpleBoxClilider : MonoBehaviour
{
    public BoxCollider2D box;

    private void OnEnable()
    {
        if (box != null)
        {
            box.enabled = HudManager.Instance.GetOpenHud(HudType.PanelShop) != null;
        }

    }
}
