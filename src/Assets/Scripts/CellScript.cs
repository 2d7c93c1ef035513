/*
 * Holds per-cell grid state: a filled flag, the hex index name, and a highlight that swaps the
 * sprite color between GridManagerScript's highlight color and the color captured at Start. The
 * private setters are reached through SendMessage.
 */
using UnityEngine;

public class CellScript : MonoBehaviour {
    public bool isFilled;
	public string hexaIndex=System.String.Empty;
	private SpriteRenderer cellSpriteRenderer;
	
	private Color defaultColor;
	
	// Use this for initialization
	void Start () {
		cellSpriteRenderer=GetComponent<SpriteRenderer>();
		defaultColor=cellSpriteRenderer.color;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void SetHighLight(bool isHighLight)
    {
            if(isHighLight)
            cellSpriteRenderer.color=GridManagerScript.Instance.heighLightColor;
            else
            cellSpriteRenderer.color=defaultColor;
    }
    void SetIsFilled(bool isFill)
    {
        isFilled = isFill;
    }

    void SetHexaIndex(string index)
    {
        hexaIndex = index;
    }


}
