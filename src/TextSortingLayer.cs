using UnityEngine;

public class TextSortingLayer : MonoBehaviour {

    public Cat           CatObject;



	
	// Update is called once per frame
	void Update () {

        GetComponent<MeshRenderer>().sortingLayerID = CatObject.GetRenderingLogicObject().sortingLayerID;
    }





}
