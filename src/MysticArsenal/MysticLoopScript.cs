using UnityEngine;
using System.Collections;

namespace MysticArsenal
{
public class MysticLoopScript : MonoBehaviour
{
    public GameObject chosenEffect;
    public float loopTimeLimit = 2f;
    // Use this for initialization
    void Start()
    {
        PlayEffect();
    }
 
    //Main function loop for plsying the effect
   public  void PlayEffect() {
 
     StartCoroutine("EffectLoop");
     }
     //Secondary function return if it needs to be repeated
     IEnumerator EffectLoop () {
         GameObject effectObject = Instantiate(chosenEffect);
         effectObject.transform.position = this.transform.position;
        yield return new WaitForSeconds(loopTimeLimit);
         Destroy(effectObject);
        PlayEffect ();
       }
}
}
