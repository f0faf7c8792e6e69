/*
 * Controls one board element: it stores its ids, places it from grid coordinates, grows it to its
 * normal scale at the start of a game, shakes it on a wrong pick and throws it off screen
 * otherwise. Each frame, Update runs the grow step and then the falling step. Positions are kept
 * as fractions of the grid and turned into world units, with the axes swapped when the screen is
 * not portrait. touchable turns false while the element is hidden or falling.
 */
using System;
using System.Collections;
using UnityEngine;

public class elementPrefabScript : MonoBehaviour
{

    private bool animateStartGame;

    private int ElemId = -1;
    private int MatchIconIndex = -1;

    public float originalScale = 1f;

    public AnimationClip shakeElemAnim;

    private bool isMoving;
    private bool visible = true;
    private bool touchable = true;

    /// <summary>
    /// World units per second squared; only the vertical part is nonzero, so gravity never changes
    /// the horizontal speed.
    /// </summary>
    private Vector2 gravityAcceleration = new Vector2(0f, -25f);
    /// <summary>
    /// Start speed of the throw: with a gravity of 25, the vertical speed of 5 is used up after 0.2
    /// seconds, so the element rises about 0.5 units before it falls.
    /// </summary>
    private Vector2 iconSpeed = new Vector2(3.5f, 5f);

    private float worldSize;
    private float elemSize;

    private float portraitPositioX;
    private float portraitPositioY;

    /// <summary>
    /// Degrees per second passed to Transform.Rotate; its sign, like the sign of the horizontal
    /// speed, sets the direction.
    /// </summary>
    private float rotationfactor = -400f;

    private float animatingFallingTime;

    public void SetElementId(int Id)
    {
        ElemId = Id;
    }

    public int GetElementId()
    {
        return ElemId;
    }

    public void SetMatchIconIndex(int Id)
    {
        MatchIconIndex = Id;
    }

    public int GetMatchIconIndex()
    {
        return MatchIconIndex;
    }

    private void updateTouchable()
    {
        if (!visible)
        {
            touchable = false;
            return;
        }

        if (isMoving)
        {
            touchable = false;
            return;
        }

        touchable = true;
    }

    // Update is called once per frame
    void Update()
    {
        updateElemScaleIfNeeded();
        updateAnimateFallingPosition();
    }

    //the icon will come out of the screen in a trajectory towards a random side
    public void animateFallingElement()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "clickedLayer";

        // While the start-of-game grow is running, no fall starts, though the sorting layer has
        // already been changed.
        if (animateStartGame)
        {
            return;
        }

        this.isMoving = true;

        System.Random random = new System.Random();
        // Next(2) gives 0 or 1, and 0 becomes -1, so the throw goes left or right with equal odds.
        int newAccel = random.Next(2);
        if (newAccel == 0)
        {
            newAccel = -1;
        }

        this.iconSpeed.x = this.iconSpeed.x * newAccel;
        this.rotationfactor = this.rotationfactor * newAccel;

        // A value of zero makes updateAnimateFallingPosition skip its delay check, so movement
        // starts on the next frame.
        this.animatingFallingTime = 0f;

        updateTouchable();
    }

    private void updateAnimateFallingPosition()
    {
        if (!this.isMoving)
        {
            return;
        }

        if (this.animatingFallingTime > 0f && this.animatingFallingTime + 0.1f > Time.time) {
            return;
        }

        float xpos = this.gameObject.transform.position.x;
        float ypos = this.gameObject.transform.position.y;
        float zpos = this.gameObject.transform.position.z;

        // The position moves with the current speed before gravity changes that speed, one step
        // per frame.
        float deltatime = Time.deltaTime;
        //move the icon to a new position in the current trajectory
        xpos += iconSpeed.x * deltatime;
        ypos += iconSpeed.y * deltatime;

        this.gameObject.transform.position = new Vector3(xpos, ypos, zpos);

        transform.Rotate(0f, 0f, rotationfactor * deltatime);

        //recalculate trajectory with gravity
        iconSpeed.x += gravityAcceleration.x * deltatime;
        iconSpeed.y += gravityAcceleration.y * deltatime;

        //check to de-activate it
        if (xpos > ObjectConfigConstants.WORLD_GRID_SIZE + 1000 || xpos < -1000 || ypos < -1000)
        {
            // Once the element is well outside the grid, it stops and is deactivated.
            this.isMoving = false;
            this.gameObject.SetActive(false);
        }
    }

    public void animateShakeWrongElement()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "shakedLayer";
        //set the animator component for this icon
        Animator iconAnim = transform.GetChild(0).GetComponent<Animator>();
        //make it play - como alternativa a activarlo y que se active solo al entrar en la escena
        iconAnim.enabled = true;
        iconAnim.SetTrigger("shakeWrongTrg");
    }

    public void animateNewGameBegin(bool animate)
    {
        if (!animate)
        {
            this.transform.localScale = new Vector3(originalScale, originalScale, originalScale);
        }
        // In both cases the grow starts after a random delay of 0 to 0.9 seconds, which staggers
        // the elements; with animate false the scale is already at its target, so the grow ends on
        // its first step.
        StartCoroutine(TriggerStartNewGameAnim(UnityEngine.Random.Range(0f, 0.9f)));
    }

    //the corutine will run independant of any method return types.
    IEnumerator TriggerStartNewGameAnim(float time)
    {
        //yield on a new start new game execution
        yield return new WaitForSeconds(time);
        //trigger execute animation start game
        animateStartGame = true;
    }

    private void updateElemScaleIfNeeded()
    {
        if (!animateStartGame)
        {
            return;
        }

        var speed = 3f; // units per second
        // At 3 units per second, a scale of 0 reaches 1 in about a third of a second; MoveTowards
        // lands exactly on the target, so the check below ends the grow.
        this.transform.localScale = new Vector3(Mathf.MoveTowards(this.transform.localScale.x, originalScale, speed * Time.deltaTime), Mathf.MoveTowards(this.transform.localScale.y, originalScale, speed * Time.deltaTime), Mathf.MoveTowards(this.transform.localScale.z, originalScale, speed * Time.deltaTime));

        if (this.transform.localScale.x == originalScale)
        {
            animateStartGame = false;
        }
    }

    public void setElementPosition(float xPosition, float yPosition, float elemSizePram, float worldSizeParam)
    {
        // Stored as a fraction of the grid, so half of WORLD_GRID_SIZE becomes 0.5 and is placed
        // at 0.5 times worldSize.
        portraitPositioX = xPosition / ObjectConfigConstants.WORLD_GRID_SIZE;
        portraitPositioY = yPosition / ObjectConfigConstants.WORLD_GRID_SIZE;
        elemSize = elemSizePram;
        worldSize = worldSizeParam;

        updateRealPosition();
    }

    public void updateRealPosition()
    {
        float xPosition = portraitPositioX;
        float yPosition = portraitPositioY;

        // In landscape the axes are swapped, which matches the swapped drag limits in the camera
        // script.
        if (!Camera.main.GetComponent<MatchCamScript>().isPortraitScreen())
        {
            xPosition = portraitPositioY;
            yPosition = portraitPositioX;
        }

        this.gameObject.transform.position = new Vector3(xPosition * worldSize, yPosition * worldSize, this.transform.position.z);
    }

    public Boolean isTouchable()
    {
        return touchable;
    }

    public Boolean isFalling()
    {
        return isMoving;
    }
}
