/*
 * Builds the status light marker for an equipment slot from a prefab, choosing the grown or the
 * groove sprite by comparing the slot's status with the hero's. Create can add a particle effect
 * and a sound; CreateForChangeEquipWnd uses doubled scale and the "2" sprite variants, with no
 * effect.
 */
using UnityEngine;

public class StatusLight : MonoBehaviour {

    public UISprite m_Equip_Status;
    public GameObject m_EffectObj;

    public static StatusLight Create(Transform parent, uint heroEquipStatus, uint equipStatus, bool effect = false)
    {
        StatusLight sl = GData.dataLoadManager.LoadObject("Status_Light", "ResGUI/EquipWnd/").GetComponent<StatusLight>();
        sl.transform.parent = parent;
        sl.transform.localPosition = new Vector3(0, 0, -10f);
        sl.transform.localScale = new Vector3(1, 1, 1);
        NGUITools.SetActive(sl.gameObject, true);
        // Example: heroEquipStatus 3 and equipStatus 1 picks the grown sprite and names the object
        // "Equip_GrGrowed1"; equal values pick the groove sprite.
        if (equipStatus < heroEquipStatus)
        {
            if (effect)
            {
                // The effect is parented under the light at z -30 and plays a sound; it is created
                // only for grown slots with effect set.
                sl.m_EffectObj = GData.dataLoadManager.LoadParticleObject("3021");
                sl.m_EffectObj.transform.parent = sl.transform;
                sl.m_EffectObj.transform.localPosition = new Vector3(0, 0, -30f);
                sl.m_EffectObj.transform.localScale = new Vector3(1, 1, 1);
                sl.m_EffectObj.SetActive(true);
                GData.soundManager.PlaySound("battle_flash02", "ResDATA/SOUND", true);
            }
            sl.m_Equip_Status.spriteName = "Equip_GrGrowed";
            // Sizes the sprite to its image after the sprite name changes.
            sl.m_Equip_Status.MakePixelPerfect();
            sl.name = "Equip_GrGrowed" + equipStatus.ToString();
        }
        else
        {
            sl.m_Equip_Status.spriteName = "Equip_Groove";
            sl.m_Equip_Status.MakePixelPerfect();
            sl.name = "Equip_Groove" + equipStatus.ToString();
        }
        return sl;
    }
    public static StatusLight CreateForChangeEquipWnd(Transform parent, uint heroEquipStatus, uint equipStatus)
    {
        StatusLight sl = GData.dataLoadManager.LoadObject("Status_Light", "ResGUI/EquipWnd/").GetComponent<StatusLight>();
        sl.transform.parent = parent;
        sl.transform.localPosition = new Vector3(0, 0, -10f);
        // Doubled x and y scale for this window; the "2" sprites are used instead, while the
        // object names keep the same prefixes as Create.
        sl.transform.localScale = new Vector3(2, 2, 1);
        NGUITools.SetActive(sl.gameObject, true);
        if (equipStatus < heroEquipStatus)
        {
            sl.m_Equip_Status.spriteName = "Equip_GrGrowed2";
            sl.m_Equip_Status.MakePixelPerfect();
            sl.name = "Equip_GrGrowed" + equipStatus.ToString();
        }
        else
        {
            sl.m_Equip_Status.spriteName = "Equip_Groove2";
            sl.m_Equip_Status.MakePixelPerfect();
            sl.name = "Equip_Groove" + equipStatus.ToString();
        }
        return sl;
    }
}
