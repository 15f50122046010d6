/*
 * Spawns a drifting cloud sprite under a parent with a random flip, height, depth, scale, alpha
 * and speed, and tweens it across to the mirrored x position. When the tween ends, DestroyMyself
 * asks the PvE window, if one exists, for one new cloud and then removes this one.
 */
using System;
using UnityEngine;

public class CloudObj : MonoBehaviour
{
    public TweenPosition m_Tween = new TweenPosition();
    public UISprite m_Sprite = new UISprite();

    public void DestroyMyself()
    {
        if (GeneralWnd<PvEWnd>.m_Self != null)
        {
            GeneralWnd<PvEWnd>.m_Self.CreateCloudObj(1);
        }
        UnityEngine.Object.DestroyObject(base.gameObject);
    }

    public static CloudObj Create(Transform parent, Vector3 loc, int upDivide, int downDivide, float leftDivide, float rightDivide)
    {
        System.Random random = new System.Random();
        CloudObj component = GData.dataLoadManager.LoadObject("CloudObj", "ResGUI/MapWnd/").GetComponent<CloudObj>();
        component.transform.parent = parent;
        float rotX = (random.Next(0, 2) == 0) ? 0f : 180f;
        float rotY = 0f;
        float posX = (rotY == 180f) ? leftDivide : rightDivide;
        // System.Random upper bounds are exclusive, so height runs from downDivide to upDivide
        // minus one and scale runs from 0.5 to 1.0.
        float posY = random.Next(downDivide, upDivide);
        float posZ = (random.Next(0, 2) == 0) ? 1f : -48f;
        float scale = random.Next(5, 11) / 10f;
        // Integer division happens before the float conversion: 40 to 199 divided by 4 gives whole
        // seconds from 10 to 49.
        float duration = random.Next(40, 200) / 4;
        float alpha;
        // A roll of 0 to 5: three values give full alpha, two give 0.7 and one gives 0.4.
        int alphaRoll = random.Next(0, 6);
        if (alphaRoll < 3)
        {
            alpha = 1f;
        }
        else if (alphaRoll < 5)
        {
            alpha = 0.7f;
        }
        else
        {
            alpha = 0.4f;
        }
        Vector3 vector3 = new Vector3(component.transform.localScale.x * scale, component.transform.localScale.y * scale, 1f);
        NGUITools.SetActive(component.gameObject, true);
        component.transform.localPosition = new Vector3(posX, posY, posZ);
        component.transform.Rotate(new Vector3(rotX, rotY, 0f));
        component.transform.localScale = vector3;
        component.m_Sprite.alpha = alpha;
        component.m_Tween.from = component.transform.localPosition;
        component.m_Tween.to = new Vector3(-component.transform.localPosition.x, component.transform.localPosition.y, component.transform.localPosition.z);
        component.m_Tween.duration = duration;
        // The tween invokes DestroyMyself by name, after a random start delay of 0 to 9.9 seconds.
        component.m_Tween.callWhenFinished = "DestroyMyself";
        component.m_Tween.delay = random.Next(0, 100) / 10f;
        component.m_Tween.enabled = true;
        return component;
    }
}
