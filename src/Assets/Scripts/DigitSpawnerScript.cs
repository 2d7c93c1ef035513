/*
 * Singleton that spawns, at a world position, the digits prefab whose array index equals the given
 * number.
 */
using UnityEngine;

public class DigitSpawnerScript : MonoBehaviour {
    public GameObject[] digits;
    private static DigitSpawnerScript digitSpawnerInstance;
    public static DigitSpawnerScript Instance {
        get
        {
            return digitSpawnerInstance;
        }
    }
	// Use this for initialization
	void Awake () {
		digitSpawnerInstance=this;
	}
	
	void Start () {
	
	}

    void Update()
    {
    }

    public void SpawnNumber(int number,Vector3 numberPosition)
    {
        // A number with no matching index, such as a negative one or one at or past digits.Length,
        // spawns nothing.
        for(int i=0;i<digits.Length;i++)
        {
            if(i==number)
            {
                Instantiate(digits[i],numberPosition,Quaternion.identity);
                break;
            }
        }
    }
}
