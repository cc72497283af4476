/*
 * Empty MonoBehaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class GModeDig : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
        
	}
}
