using UnityEngine;

namespace MysticArsenal
{
public class MysticLightFade : MonoBehaviour
{
    Light li;
    float initIntensity;
    [Header("Seconds to dim the light")]
    public float life = 0.2f; //Amount of seconds to dim the light over

    public bool killAfterLife = true;

    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponent<Light>())
        {
            li = gameObject.GetComponent<Light>();
            initIntensity = li.intensity;
        }
        else
        {
            print("No light object found on " + gameObject.name);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gameObject.GetComponent<Light>())
        {
            //Take away calculated amount of intensity
            li.intensity -= initIntensity * (Time.deltaTime / life);
            // With killAfterLife off, the intensity keeps being lowered and the object stays.
            if (killAfterLife)
                if (li.intensity <= 0)
                {
                    Destroy(gameObject);
                }
        }
    }
}
}
