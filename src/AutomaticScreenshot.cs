/*
 * Captures a grid of screenshots over a level's bounds. Awake removes parallax backgrounds and
 * hides several scene objects, then a coroutine steps this object across the bounds in
 * camera-sized tiles and saves one numbered PNG per tile, row by row upward.
 */
using UnityEngine;
using System.Collections;

#pragma warning disable 0162

public class AutomaticScreenshot: MonoBehaviour {

    public Camera mCamera;
    public LevelAttributesForScreenShot levelAttr;

    private Rect levelBounds;
    private Transform mTransform;

    private Vector3 camOriginalPos;

    private void Awake() {
    	BackgroundParallax[] backs = FindObjectsOfType(typeof(BackgroundParallax)) as BackgroundParallax[];
    	foreach (BackgroundParallax back in backs) {
    		Destroy(back);
    	}

    	GameObject.Find("Marcus").SetActive(false);
    	GameObject.Find("mainCamera").SetActive(false);
    	GameObject.Find("[INVENTORY]").SetActive(false);
    	GameObject.Find("[FX]-WarpZone").SetActive(false);
    	GameObject.Find("CHECKPOINT-MANAGER").SetActive(false);

    	TakeScreenshots();
    	
    }

    public void TakeScreenshots() {
    	camOriginalPos = mCamera.transform.position;
    	StartCoroutine(TakeScreens());
    }

    IEnumerator TakeScreens() {
    	levelBounds = levelAttr.bounds;
    	mTransform = transform;

    	// The tile matches the orthographic view: size 5 and aspect 1.6 give a 10 high by 16 wide
    	// tile.
    	float height = 2f * mCamera.orthographicSize;
		float width = height * mCamera.aspect;

		int index = 0;

		float yPos = mTransform.position.y;

    	// Runs while x is left of the right edge or the row is below the top edge.
    	while (mTransform.position.x < levelBounds.x + levelBounds.width || yPos < levelBounds.y + levelBounds.height) {
    		yield return StartCoroutine(TakeScreen(index));

    		if (mTransform.position.x - width < levelBounds.x + levelBounds.width) {
                mTransform.position = new Vector3(mTransform.position.x + width, yPos, mTransform.position.z);
    		} else {
    			Debug.Log("here" + yPos + "  " + (levelBounds.y + levelBounds.height));
    			// The next row starts one tile higher at the camera's starting x.
    			if (yPos < levelBounds.y + levelBounds.height) {
    				Debug.Log("here2");
    				yPos = yPos + height;
    				mTransform.position = new Vector3(camOriginalPos.x, yPos, mTransform.position.z);
    			}
    		}

    		index++;
    	}

    	mCamera.transform.position = camOriginalPos;
    }

    IEnumerator TakeScreen(int index) {
    	Application.CaptureScreenshot("Screenshots/Screenshot-" + Application.loadedLevelName + "-" + index + ".png");
    	// Waits one frame after requesting the capture before the next move.
    	yield return 0;
    }
}
