using System;
using UnityEngine;
using UnityEngine.UI;	//to import the Ui elements like Text

public class MatchCamScript : MonoBehaviour
{

    private gameManagerScript objectGame;

    private Vector2 screenResolution;

    //the factor that the universe size is multiplied to have the number of pixels
    private float lastDeltaWorldPerPixelWidth;
    private float lastDeltaWorldPerPixelHeight;

    private float cameraMinPosX;
    private float cameraMaxPosX = 10000f;
    private float cameraMinPosY;
    private float cameraMaxPosY = 10000f;

    // The speed of zoom using 2D camera.
    public float dragSpeed = -0.5f;

    // The speed of drag using 2D camera.
    public float orthoDragSpeed = 0.03f;

    // To control maximum scale by script.
    public float animationFinalZoom = -1f;
    public float minOrtho = 2.0f;
    public float maxOrtho = 20.0f;

    // The speed of Zoom using Perspective Camera when scheolling.
    public float perspectiveZoomSpeed = 0.5f;

    // The speed of Zoom using 2D camera when scheolling.
    public float orthoZoomSpeed = 0.05f;

    private Vector3 dragOrigin;
    private Vector3 startDragCamPos;
    public Boolean isDragging;
    public Boolean startDragWithTouch;

    private Boolean needToAnimateZoom;
    public Boolean isZooming;

    public SpriteRenderer elementPrefab;
    public GameObject topHeader;
    public GameObject BannerBkg;
    public GameObject BannerWaves;
    public GameObject GameCanvas;


    void Start()
    {
        objectGame = gameManagerScript.objectGame;
        screenResolution = new Vector2(Screen.width, Screen.height);

        // The start zoom is delayed by 0.1 s through Invoke, so it is computed after the scene's
        // first frames.
        Invoke("UpdateZoom", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        checkIfResolutionChange();

        HandleMouseClickDown();
        HandleMouseDragCam();
        HandleTouchDragCam();

        HandleScrollZoomCam();
        HandlePinchZoom();

        AnimateNewGameZoomIfNeeded();
    }

    private void HandleTouchDragCam()
    {
        if (objectGame.messageManager.HasVisibleDialog())
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                if (!isDragging && isMinDistance())
                {
                    isDragging = true;
                    startDragWithTouch = true;
                    startDragCamPos = this.transform.position;
                }


                if (!isDragging)
                {
                    return;
                }

                // The new position is measured from where the drag started, not added up frame by
                // frame, so rounding does not build up; dividing by pixels per world unit turns
                // screen pixels into world units.
                float newXPos = startDragCamPos.x - (Input.mousePosition.x - dragOrigin.x) / lastDeltaWorldPerPixelWidth;
                float newYPos = startDragCamPos.y - (Input.mousePosition.y - dragOrigin.y) / lastDeltaWorldPerPixelHeight;
                this.transform.position = new Vector3(Mathf.Clamp(newXPos, cameraMinPosX, cameraMaxPosX), Mathf.Clamp(newYPos, cameraMinPosY, cameraMaxPosY), this.transform.position.z);
            }
        }
        
        if (Input.touchCount == 0 && isDragging && startDragWithTouch)
        {
            startDragWithTouch = false;
            //disable the drag call in next frame to ensure the unity element click and other get executed first
            Invoke("setDraggOff", 0.1f);
        }
    }

    private void HandleMouseClickDown()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }

        dragOrigin = Input.mousePosition;
    }

    private void HandleMouseDragCam()
    {
        // Touch input also moves the mouse position on mobile, so mouse dragging is skipped while
        // any finger is down.
        if (Input.touchCount > 0)
        {
            return;
        }
        if (objectGame.messageManager.HasVisibleDialog())
        {
            return;
        }
        // The press frame is skipped because dragOrigin is only being set in that same frame.
        if (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0))
        {
            if (!isDragging && isMinDistance())
            {
                isDragging = true;
                startDragCamPos = this.transform.position;
            }

            if (!isDragging)
            {
                return;
            }
            
            float newXPos = startDragCamPos.x - (Input.mousePosition.x - dragOrigin.x) / lastDeltaWorldPerPixelWidth;
            float newYPos = startDragCamPos.y - (Input.mousePosition.y - dragOrigin.y) / lastDeltaWorldPerPixelHeight;
            this.transform.position = new Vector3(Mathf.Clamp(newXPos, cameraMinPosX, cameraMaxPosX), Mathf.Clamp(newYPos, cameraMinPosY, cameraMaxPosY), this.transform.position.z);

        }

        //only set the flag off when there is a mouseDown event
        if (Input.GetMouseButtonUp(0) && isDragging)
        {
            //disable the drag call in next frame to ensure the unity element click and other get executed first
            Invoke("setDraggOff", 0.1f);
        }
    }

    void setDraggOff ()
    {
        isDragging = false;
    }

    void setZoomOff()
    {
        isZooming = false;
    }

    private Boolean isMinDistance() {
			// Both axes are compared with 7 % of the screen width, so the threshold is the same
			// either way; on a 1080 px wide screen that is about 76 px.
			if (Mathf.Abs(Input.mousePosition.x - dragOrigin.x) >= Screen.width * 0.07f) {
				return true;
			}
			if (Mathf.Abs(Input.mousePosition.y - dragOrigin.y) >= Screen.width * 0.07f) {
				return true;
			}

        return false;
    }

    void HandleScrollZoomCam()
    {
        float scrollMagnitudeDiff = Input.GetAxis("Mouse ScrollWheel");

        // If there is any diffrence in scroll magnitude then perform zoom.
        if (scrollMagnitudeDiff != 0)
        {
            float deltaMagnitudeDiff = scrollMagnitudeDiff * perspectiveZoomSpeed;
            // One scroll step of 0.1 gives 0.1 × 0.5 × 10 = 0.5, which becomes 0.025 of
            // orthographic size after orthoZoomSpeed.
            ChangeZoom(deltaMagnitudeDiff * 10f);
        }
    }

    void HandlePinchZoom()
    {
        if (Input.touchCount == 2)
        {
            // isZooming stays true for 0.1 s after the fingers lift, through the delayed
            // setZoomOff.
            isZooming = true;

            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;



            // Find the diffrence in the distances between each frame using 'Pythagoras' Theorem.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // ... change the orthographic size based on the change in distance between the touches.
            ChangeZoom(deltaMagnitudeDiff * 0.6f);
        }
        else 
        {
            Invoke("setZoomOff", 0.1f);
        }
    }

    void ChangeZoom(float deltaMagnitudeDiff)
    {
        // If camera is orthographic 
        if (Camera.main.orthographic)
        {
            float newOrtho = Camera.main.orthographicSize + deltaMagnitudeDiff * orthoZoomSpeed;
            if (newOrtho > maxOrtho)
            {
                newOrtho = maxOrtho;
            }
            if (newOrtho < minOrtho)
            {
                newOrtho = minOrtho;
            }

            // ... change the orthographic size based on the change in distance between the touches.
            Camera.main.orthographicSize = newOrtho;

            // Make sure the orthographic size never drops below zero.
            Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
        }
        else // ... otherwise change the field of view based on the change in distance between the touches.
        {
            Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

            // Clamp the field of view to make sure it's between 0 and 180.
            Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 0.1f, 179.9f);
        }
        // A new zoom changes how many pixels one world unit covers, so the pan limits are rebuilt
        // and the camera is pulled back inside them.
        updateWorldPerPixelRatio();

        this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, cameraMinPosX, cameraMaxPosX), Mathf.Clamp(this.transform.position.y, cameraMinPosY, cameraMaxPosY), this.transform.position.z);
    }

    void UpdateZoom()
    {
        // getStartZoom works from the current orthographicSize, so each call to UpdateZoom
        // multiplies the size again.
        Camera.main.orthographicSize = Camera.main.orthographicSize * getStartZoom(false);
        minOrtho = 2f;
        updateWorldPerPixelRatio();
        updateStartPosition();
    }

    private void updateStartPosition()
    {
        float xStartPos = (cameraMinPosX + cameraMaxPosX) / 2f;
        float yStartPos = (cameraMinPosY + cameraMaxPosY) / 2f;
        this.transform.position = new Vector3(xStartPos, yStartPos, this.transform.position.z);
    }

    /**
     * Calcualtes zoom needed to see the current board, depending on the difficulty
     **/
    private float getStartZoom(Boolean isMinimumZoom)
    {
        float elemWorldSize = elementPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x;

        //visible veritcal will be (cameraMinPosY - cameraMaxPosY) * 2
        float verticalOrthoSizeBase = Camera.main.orthographicSize * 2f;
        //visible horizonta, will be the vertical multiplied by the camera aspect ratio
        float horizontalOrthoSize = verticalOrthoSizeBase * Camera.main.aspect;

        //reserve the header and bottom banner height
        float bannerHeight = BannerBkg.GetComponent<RectTransform>().rect.height + BannerWaves.GetComponent<RectTransform>().rect.height;
        // The share of the canvas height taken by the header and banners, plus a 2 % margin, is
        // removed from the visible height; for example 0.98 - (100 + 150) / 1000 = 0.73.
        float yScaleDown = 0.98f - (topHeader.GetComponent<RectTransform>().rect.height + bannerHeight) / GameCanvas.GetComponentInParent<RectTransform>().rect.height;

        verticalOrthoSizeBase = yScaleDown * verticalOrthoSizeBase;

        // This converts visible world units into board units, using one element sprite's width
        // against the base element size.
        float currVisibleWorldWidth = Mathf.Abs(horizontalOrthoSize / elemWorldSize * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE);
        float currVisibleWorldHeight = Mathf.Abs(verticalOrthoSizeBase / elemWorldSize * ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE);

        float reqVisibleWorldWidth = 0f;
        float reqVisibleWorldHeight = 0f;
        float preferedVisibleWorldWidth = 0f;
        float preferedVisibleWorldHeight = 0f;

        //by default we prefer to see the easy level visible area
        preferedVisibleWorldWidth = ObjectConfigConstants.WORLD_EASY_VISIBLE_WIDTH;
        preferedVisibleWorldHeight = ObjectConfigConstants.WORLD_EASY_VISIBLE_HEIGHT;

        if (objectGame.selectedDiffType == ObjectDifficultyType.VERYEASY ||
            objectGame.selectedDiffType == ObjectDifficultyType.EASY)
        {
            reqVisibleWorldWidth = ObjectConfigConstants.WORLD_EASY_VISIBLE_WIDTH;
            reqVisibleWorldHeight = ObjectConfigConstants.WORLD_EASY_VISIBLE_HEIGHT;
        }
        else if (objectGame.selectedDiffType == ObjectDifficultyType.MEDIUM)
        {
            reqVisibleWorldWidth = ObjectConfigConstants.WORLD_MEDIUM_VISIBLE_WIDTH;
            reqVisibleWorldHeight = ObjectConfigConstants.WORLD_MEDIUM_VISIBLE_HEIGHT;
        }
        else
        {
            reqVisibleWorldWidth = ObjectConfigConstants.WORLD_HARD_VISIBLE_WIDTH;
            reqVisibleWorldHeight = ObjectConfigConstants.WORLD_HARD_VISIBLE_HEIGHT;
        }

        // The larger of the width and height ratios is the zoom factor needed for the whole
        // required area to fit on both axes.
        var maxFacWtoFit = Mathf.Max((reqVisibleWorldWidth / currVisibleWorldWidth), (reqVisibleWorldHeight / currVisibleWorldHeight));
        var maxFacWtoPrefer = Mathf.Max((preferedVisibleWorldWidth / currVisibleWorldWidth), (preferedVisibleWorldHeight / currVisibleWorldHeight));

        // The zoom-out limit leaves 10 % room beyond fitting the whole board for this difficulty.
        maxOrtho = Camera.main.orthographicSize * maxFacWtoFit * 1.1f;

        //if is the first time we will be playing this, first zoom out if needed
        if (objectGame.currentMatch.totalSecondsPlayed == 0 && maxFacWtoFit != maxFacWtoPrefer)
        {
            needToAnimateZoom = true;
            animationFinalZoom = maxFacWtoPrefer * Camera.main.orthographicSize;
            return maxFacWtoFit;
        }
        else
        {
            return maxFacWtoPrefer;
        }
    }

    /**
     * Called in every update, will check if we need to zoom in animated way and will do proper zoom
     * if already zoom out enough will notify it need visible and call the enought first match time animation
     **/
    private void AnimateNewGameZoomIfNeeded()
    {
        if (!needToAnimateZoom)
        {
            return;
        }

        if (animationFinalZoom < 0)
        {
            return;
        }

        // The zoom animation waits until the match has run for at least one second.
        if (objectGame.currentMatch.totalSecondsPlayed < 1)
        {
            return;
        }

        var speed = 5f; // units per second
        Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, animationFinalZoom, speed * Time.deltaTime);
        // Each step changes how many pixels one world unit covers, so the pan limits follow it.
        updateWorldPerPixelRatio();
        
        // MoveTowards reaches the target exactly, so this exact compare does end the animation.
        if (Camera.main.orthographicSize == animationFinalZoom)
        {
            needToAnimateZoom = false;
            objectGame.messageManager.notifyForFirstTimeInDiffLevelIfApplicable();
        }
    }

    private void updateWorldPerPixelRatio()
    {
        //update world per pixel
        Vector3 posCero = Camera.main.WorldToScreenPoint(new Vector3(1000f, 1000f, 0));
        float xPosCero = posCero.x;
        float yPosCero = posCero.y;
        posCero = Camera.main.WorldToScreenPoint(new Vector3(1001f, 1001f, 0));
        lastDeltaWorldPerPixelWidth = posCero.x - xPosCero;
        lastDeltaWorldPerPixelHeight = posCero.y - yPosCero;

        updateCameraDragBoundaries();

    }

    private void updateCameraDragBoundaries()
    {
        float verticalBorderBanner = (BannerBkg.GetComponent<RectTransform>().rect.height + BannerWaves.GetComponent<RectTransform>().rect.height) / GameCanvas.GetComponent<RectTransform>().rect.height;
        verticalBorderBanner *= Screen.height;
        if (ObjectConfigDebug.is_FORCE_REMOVE_ADS())
        {
            verticalBorderBanner = 0f;
        }

        float verticalBorderTop = topHeader.GetComponent<RectTransform>().rect.height / GameCanvas.GetComponent<RectTransform>().rect.height;
        verticalBorderTop *= Screen.height;

        float elemWorldSize = elementPrefab.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        float deltaScale = elemWorldSize / ObjectConfigConstants.WORLD_ELEMENT_BASE_SIZE;

        // The camera centre must stay half a screen inside the board edges, so the screen size is
        // turned into world units and subtracted from each side.
        cameraMinPosX = objectGame.currentMatch.boardRawData.getMinXPos() * deltaScale + Screen.width / 2f / lastDeltaWorldPerPixelWidth;
        cameraMaxPosX = objectGame.currentMatch.boardRawData.getMaxXPos() * deltaScale - Screen.width / 2f / lastDeltaWorldPerPixelWidth;
        // The bottom and top limits allow for the banner and header heights, turned from canvas
        // units into screen pixels.
        cameraMinPosY = objectGame.currentMatch.boardRawData.getMinYPos() * deltaScale + (Screen.height / 2f - verticalBorderBanner) / lastDeltaWorldPerPixelHeight;
        cameraMaxPosY = objectGame.currentMatch.boardRawData.getMaxYPos() * deltaScale - (Screen.height / 2f - verticalBorderTop) / lastDeltaWorldPerPixelHeight;

        //invert the x and y positions if the board is rotated
        if (Screen.width > Screen.height)
        {
            cameraMinPosX = objectGame.currentMatch.boardRawData.getMinYPos() * deltaScale + Screen.width / 2f / lastDeltaWorldPerPixelWidth;
            cameraMaxPosX = objectGame.currentMatch.boardRawData.getMaxYPos() * deltaScale - Screen.width / 2f / lastDeltaWorldPerPixelWidth;
            cameraMinPosY = objectGame.currentMatch.boardRawData.getMinXPos() * deltaScale + (Screen.height / 2f - verticalBorderBanner) / lastDeltaWorldPerPixelHeight;
            cameraMaxPosY = objectGame.currentMatch.boardRawData.getMaxXPos() * deltaScale - (Screen.height / 2f - verticalBorderTop) / lastDeltaWorldPerPixelHeight;
        }

        //update locked the camera if the maps is lower than screen size
        if (cameraMinPosX > cameraMaxPosX)
        {
            cameraMinPosX = (cameraMinPosX + cameraMaxPosX) / 2;
            cameraMaxPosX = cameraMinPosX;
        }
        if (cameraMinPosY > cameraMaxPosY)
        {
            cameraMinPosY = (cameraMinPosY + cameraMaxPosY) / 2;
            cameraMaxPosY = cameraMinPosY;
        }
    }

    /// <summary>
    /// On a resolution or orientation change the zoom and limits are rebuilt, and the camera is
    /// moved back to the centre.
    /// </summary>
    private void checkIfResolutionChange()
    {
        if (Screen.width == screenResolution.x && Screen.height == screenResolution.y)
        {
            return;
        }

        screenResolution = new Vector2(Screen.width, Screen.height);
        this.UpdateZoom();
    }

    public void updateCameraAfterBannerChange()
    {
        UpdateZoom();
    }

    public Boolean isElementInsideScreen(Vector3 elemPosition)
    {
        //vertical ref point is the top left corner of the screen
        Vector3 verRef = new Vector3(0, Screen.height, 0);

        //horizontal ref point is the bottom right corner of the screen
        Vector3 horRef = new Vector3(Screen.width, 0, 0);

        Vector3 deltaCamVer = Camera.main.ScreenToWorldPoint(verRef);
        Vector3 deltaCamHor = Camera.main.ScreenToWorldPoint(horRef);

        if (elemPosition.x <= deltaCamVer.x || elemPosition.x >= deltaCamHor.x)
        {
            return false;
        }

        if (elemPosition.y >= deltaCamVer.y || elemPosition.y <= deltaCamHor.y)
        {
            return false;
        }

        return true;
    }

    public Boolean isPortraitScreen()
    {
        return Screen.width < Screen.height;
    }
}
