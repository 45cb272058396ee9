/*
 * A scene-wide single instance that spawns short-lived visual effects at a position. Each show
 * method creates its prefab without rotation and schedules its destruction: after 0.4 seconds for
 * weapon hits, 2 seconds for the big explosion and 0.5 seconds for the rest.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager instance = null;
    public GameObject floodEffect;
    public GameObject floodEffectSmall;
    public GameObject explosionEffect;
    public GameObject explosionEffectBig;
    public GameObject weaponHit;

    void Awake()
    {
        //Check if instance already exists
        if (instance == null)
        {       
            //if not, set instance to this
            instance = this;
        }
        else if (instance != this)
        {
            // A later copy destroys its whole GameObject, so the first one to run Awake stays the
            // one reached through instance.
            Destroy(gameObject);
        }
    }

    public void showFloodEffect(Vector3 pos)
    {
        GameObject effect = Instantiate(floodEffect, pos, Quaternion.identity);
        Destroy(effect, 0.5f);
    }

    public void showFloodEffectSmall(Vector3 pos)
    {
        GameObject effect = Instantiate(floodEffectSmall, pos, Quaternion.identity);
        Destroy(effect, 0.5f);
    }

    public void showWeaponHit(Vector3 pos)
    {
        GameObject effect = Instantiate(weaponHit, pos, Quaternion.identity);
        Destroy(effect, 0.4f);
    }


    public void showExplosionEffect(Vector3 pos)
    {
        GameObject effect = Instantiate(explosionEffect, pos, Quaternion.identity);
        Destroy(effect, 0.5f);
    }

    public void showExplosionEffectBig(Vector3 pos)
    {
        GameObject effect = Instantiate(explosionEffectBig, pos, Quaternion.identity);
        Destroy(effect, 2f);
    }
}
