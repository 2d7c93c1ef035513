/*
 * Animates a spawned score digit once: it rises 1.5 units over the given time, slides back over
 * twice that time while its child sprites fade out, and then destroys itself. Start passes 0.5, so
 * the digit takes 0.5 seconds up and 1 second down.
 */
using UnityEngine;
using System.Collections;

public class DigitScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
			
		StartCoroutine(AnimateNumber(0.5f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator AnimateNumber(float time) {
		float i = 0;
		float rate = 1/time;
        Vector3 from = this.transform.position;
        Vector3 to = this.transform.position;
		to.y+=1.5f;

		SpriteRenderer[] childSpriters=GetComponentsInChildren<SpriteRenderer>();

        while (i < 1)
        {
            i += rate * Time.deltaTime;
            this.transform.position = Vector3.Lerp(from, to, i);
            yield return 0;
        }

        i=0;
		rate = 1/(time+time);



        while (i < 1)
        {
            i += rate * Time.deltaTime;
            this.transform.position = Vector3.Lerp(to, from, i);
			for(int j=0;j<childSpriters.Length;j++)
			{
				// Alpha is 1 - i, and every child sprite is forced to white as it fades.
				childSpriters[j].color=new Color(Color.white.r, Color.white.g, Color.white.b, (1-1*i));
			}


            yield return 0;
        }	
		
		Destroy(this.gameObject);
	}
}
