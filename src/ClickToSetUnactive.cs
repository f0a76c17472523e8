/*
 * Hides its own GameObject on the frame the left mouse button or the Escape key is pressed, so any
 * click closes it.
 */
using UnityEngine;

public class ClickToSetUnactive : MonoBehaviour {
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            setUnactive();
        }
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
	    {
	    	setUnactive();
	    }
    }

    void setUnactive()
    {
        this.gameObject.SetActive(false);
    }
}
