/*
 * Handles touch and mouse input on a model and its camera. With two touches in photo mode, Update
 * chooses a gesture once, from how far the fingers moved compared with their starting spread, and
 * then either zooms thisCamera's field of view inside 10–21 or drags go_doll within fixed X and Y
 * bounds; ending the two-touch state clears the gesture. Otherwise a press on one named collider
 * turns go_doll around world Z as the pointer moves sideways, and a double tap resets holder, doll
 * and field of view. Setting Target starts the Movement coroutine, which glides the camera holder
 * and moves the background holder in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateGirl : MonoBehaviour
{

        #region Void
        // Use this for initialization
        void Start ()
        {
        }
    	// Update is called once per frame
    	void Update ()
        {

		// isRotateDoll is static and is cleared on every two-touch frame, so a pinch cancels a
		// rotation in progress.
		if(Input.touchCount==2 && MyPlayer.isInPhotoMode){	
            // If there are two touches on the device... ***************************************************************
			// ZOOM - Ako su prsti stisnuti skroz 
			if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began) 
            {		
				// Start points are recorded only while no gesture is chosen, so a finger landing
				// mid-gesture doesn't reset them.
				if (!isDrag && !isZoom) 
                {
           			startPosition0 = Input.touches[0].position;
					startPosition1 = Input.touches[1].position;
				}
			}
			// PINCH - Zumiranje
			// If the touch is moving... 

			else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved) 
            {			
				if (isZoom) 
                {
                    // Find the position in the previous frame of each touch.
                    curDist = Input.touches[0].position - Input.touches[1].position;
                    // Previous positions come from subtracting each touch's deltaPosition, so
                    // touchDelta is this frame's change in finger spread and is positive when
                    // spreading.
                    prevDist = ((Input.touches[0].position - Input.touches[0].deltaPosition)) - ((Input.touches[1].position - Input.touches[1].deltaPosition));
                    // Find the magnitude of the vector (the distance) between the touches in each frame.
                    touchDelta = curDist.magnitude-prevDist.magnitude;

                    // Dividing touchDelta by the summed speeds cancels most of the finger speed.
                    // E.g. both fingers spreading 10 px over a 0.02 s touch interval give
                    // touchDelta 20, speeds 500 each and a ratio of 0.02; with Time.deltaTime 0.02
                    // the field of view drops by 0.02 × 0.02 × 1300 = 0.52.
                    speedTouch0 = Input.touches[0].deltaPosition.magnitude / Input.touches[0].deltaTime;
                    speedTouch1 = Input.touches[1].deltaPosition.magnitude / Input.touches[1].deltaTime;
                    try
                    {
                        Debug.Log("------------------------------------------------------------");
                        Debug.Log("touchDelta: " + touchDelta);

                        Debug.Log("touchDeltaSaSpeed: " + touchDelta  / (speedTouch0 + speedTouch1));
                        Debug.Log("touchDeltaSaSpeedDelatTime: " + (touchDelta  / (speedTouch0 + speedTouch1) * Time.deltaTime*speedZoom));


                        Debug.Log("curDist: " + curDist + " prevDist: " + prevDist);
                        Debug.Log("speedTouch0: " + speedTouch0 + " speedTouch1: " + speedTouch1);
                        // Because of the clamp and the strict check, a result at 10 or 21 is
                        // dropped instead of applied; a NaN from a zero touch time fails the check
                        // as well.
                        float newFieldOfView=Mathf.Clamp(thisCamera.fieldOfView - (touchDelta  / (speedTouch0 + speedTouch1) * Time.deltaTime*speedZoom*1), 10f, 21f);
                        if (10f < newFieldOfView && newFieldOfView <21) 
                        {   
                            thisCamera.fieldOfView = newFieldOfView;
                        }
                        Debug.Log("if(isZoom)" + newFieldOfView);
                    }
                    catch
                    {
                        Debug.Log("Error  ");
                    }

                }
				// DRAG - DESNO LEVO DRAGGED!!!	
                else if (isDrag) 
                {
                    // Prvo sracunaj ono sto se vidi u centru ekrana sa kamere, ovde se salje pozicija centra ekrana, sa ekrana u svet 
                    Debug.Log("!!!!!!!!!!!!!!!!!!______________________Sada je u drag modu============ "+Time.deltaTime+" \t"+Input.touches[0].deltaTime);
                    // Midpoint of the two touches in world space, moved onto the doll's Z plane.
                    Vector3 target=Vector3.Lerp(Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0.0f)), Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, 0.0f)),0.5f);
                    target.z=go_doll.transform.position.z;
                    Debug.Log("!!!!!!!-START TARGET-!!!!!!!!!!!______________________"+target.x+" : "+target.y+" : "+target.z);
                    // Ako je prvi poziv za sredinu ekrana, index je out of bounce, posav ovde inicijalizujem, i od drugog frejma ce se ulaziti u distance 
                    if (lastTargetDrag.x == 1000)
                    {
                        // X = 1000 marks that no midpoint is stored yet, so on the first drag
                        // frame the previous midpoint is rebuilt from each touch's position minus
                        // its delta.
                        lastTargetDrag = Vector3.Lerp
                        (
                            Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x - Input.touches[0].deltaPosition.x, Input.touches[0].position.y - Input.touches[0].deltaPosition.y, 0.0f)),
                            Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x - Input.touches[1].deltaPosition.x, Input.touches[1].position.y - Input.touches[1].deltaPosition.y, 0.0f)),
                            0.5f);
                    }
                    // The doll then moves by the midpoint's world shift scaled by fieldOfView /
                    // 21, so a zoomed-in view moves it less; at 10.5 the shift is halved.
                    lastTargetDrag.z = go_doll.transform.position.z;
                    Debug.Log("!!!!!!!-LAST TARGET-!!!!!!!!!!!______________________" + lastTargetDrag.x + " : " + lastTargetDrag.y + " : " + lastTargetDrag.z);
                    // PRAVI PRORACUN PURE OVDE
                    target = go_doll.transform.position + (target - lastTargetDrag)*(thisCamera.fieldOfView/21);
                    Debug.Log("!!!!!!!!!!!!!!!!!!______________________"+(target - lastTargetDrag).x + " : " + (target - lastTargetDrag).y + " : " + (target - lastTargetDrag).z);
                    Debug.Log("!!!!!!!TARGET!!!!!!!!!!!______________________" + target.x + " : " + target.y + " : " + target.z);
                    // Inside both bounds the move is taken whole. With only X in range the Y part
                    // is dropped, with only Y in range the X part is dropped, and with neither the
                    // doll stays put. The bounds are strict, so a value exactly on a limit counts
                    // as outside.
                    if (target.x > -7.3f && target.x < -5.7f && target.y > 25.8f && target.y < 26.3f)
                    {
                        go_doll.transform.position = target;
                    }
                    else if (target.x > -7.3f && target.x < -5.7f)
                    {
                        target.y = go_doll.transform.position.y;
                        go_doll.transform.position = target;
                    }
                    else if (target.y > 25.8f && target.y < 26.3f)
                    {
                        target.x = go_doll.transform.position.x;
                        go_doll.transform.position = target;
                    }
                    else
                    {
                        Debug.Log("!!!!!!!ERORE!!!!!!!!!!!______________________" + target.x + " : " + target.y + " : " + target.z);

                    }
                    // Stores this frame's midpoint for the next drag frame's difference.
                    lastTargetDrag = Vector3.Lerp(Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0.0f)), Camera.main.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, 0.0f)), 0.5f);
                }
                else if (Vector2.Distance(startPosition0, startPosition1) > 500f)
                {
                    // Gesture choice, made while neither flag is set: fingers that started more
                    // than 500 px apart choose zoom.
                    isZoom = true;

                }
                else if (Vector2.Distance(startPosition0, Input.touches[0].position) > Vector2.Distance(startPosition0, startPosition1) * 0.5
                    || Vector2.Distance(startPosition1, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1) * 0.5)
                {
                    // Once either finger has moved more than half the starting spread, a spread
                    // still within 60–140% of its start means the fingers moved together, which
                    // gives drag; otherwise zoom. E.g. a start spread of 300, one finger moved 160
                    // and a spread now of 280 gives drag.
                    Debug.Log("PROVERA ZA DRAG trenutna distanca: " + Vector2.Distance(Input.touches[0].position, Input.touches[1].position) + " startna distanca: " + Vector2.Distance(startPosition0, startPosition1));
                    if(Vector2.Distance(Input.touches[0].position, Input.touches[1].position) < Vector2.Distance(startPosition0, startPosition1) * 1.4
                        && Vector2.Distance(Input.touches[0].position, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1) * 0.6)
                    {
                        isDrag = true;
                    }
                    else
                    {
                        isZoom = true;
                    }

                }
                else if (Vector2.Distance(startPosition0, Input.touches[0].position) > Vector2.Distance(startPosition0, startPosition1) * 0.25
                   || Vector2.Distance(startPosition1, Input.touches[1].position) > Vector2.Distance(startPosition0, startPosition1) * 0.25)
                {
                    // A smaller move of over a quarter of the spread chooses zoom only if the
                    // spread shrank below 70%; otherwise nothing is chosen and the next Moved
                    // frame tries again.
                    if(Vector2.Distance(Input.touches[0].position, Input.touches[1].position) < Vector2.Distance(startPosition0, startPosition1) * 0.7)
                    {
                        isZoom = true;
                    }
                    else
                    {
                        Debug.Log("Usao sam u manje od 0.3 ali distanca ne valja "+ Vector2.Distance(startPosition0, Input.touches[0].position) + " pocetna "+Vector2.Distance(startPosition0, startPosition1));
                    }
                    
                }
                else
                {
                    Debug.Log("ERROR ZA DRAG trenutna distanca: " + Vector2.Distance(Input.touches[0].position, Input.touches[1].position) + " startna distanca: " + Vector2.Distance(startPosition0, startPosition1));
                }
            }
            isRotateDoll = false;
        }
        else if (isDrag || isZoom)
        {
            // Any frame that fails the two-touch photo-mode test while a gesture is set ends it
            // and restores the no-midpoint marker.
            isDrag = false;
            isZoom = false;
            lastTargetDrag = new Vector3(1000, 1000, 1000);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // Single touches also arrive here, since Unity reports them as mouse button 0 by
            // default. Only a press on the collider with that name enables rotation and starts the
            // tap timers.
            String objectClicked = RaycastFunction(Input.mousePosition);
            if (objectClicked == "DevojkaHolder")
            {
                isRotateDoll = true;
                pressed = end = Input.mousePosition.x;
                startTimeTap = DateTime.Now;
                if (!isDoubleTouch)
                {
                    // While a double tap is pending, startTimeDouble keeps the first tap's press
                    // time.
                    startTimeDouble = DateTime.Now;
                }

            }
        }
        else if (Input.GetMouseButton(0))
        {
            //MOUSE POSITION ///////////////////////////////////    
            end = Input.mousePosition.x;
            // Horizontal pointer movement since the last frame, divided by the camera aspect.
            speed = (end - pressed) / (thisCamera.aspect);
            pressed = end;
            if (isRotateDoll)
            {
                // The Y component of that quaternion is about -0.707, not an angle, and it sets
                // the direction and size of the turn. E.g. 100 px at aspect 1.6 gives speed 62.5
                // and a turn of 62.5 × -0.707 × 0.75 ≈ -33 degrees.
                float camAngle = Quaternion.Euler(0, -90, 0).y;
                go_doll.transform.Rotate(new Vector3(0, 0, 1), speed * camAngle * 0.75f, Space.World);
                speed = speed * 0.92f;
            }
        } // end If/else Drag Mouse ili Single Touch (prvo sam radio sa << mouse drag >>
        else if (Input.GetMouseButtonUp(0))
        {
            // Zvog inercija i stvari
            pressed = end = 0.0f;
            isRotateDoll = false;
            if (isDoubleTouch)
            {
                isDoubleTouch = false;
                // A tap shorter than 150 ms marks a double tap as pending. On the next release,
                // less than 500 ms since the first press resets the view; otherwise the latest
                // press becomes the new first tap and the pending state stays, whatever the length
                // of that press.
                if ((DateTime.Now - startTimeDouble).TotalMilliseconds < 500)
                {

                    RestartToStartValue();
                }
                else
                {
                    //out pucam novi
                    startTimeDouble = startTimeTap;
                    isDoubleTouch = true;
                }


            }
            else if ((DateTime.Now - startTimeTap).TotalMilliseconds < 150)
            {

                isDoubleTouch = true;
            }
            else
            {
                isDoubleTouch = false;
            }





        } //end if <-- Drag Mouse

        }
        #endregion
        #region Returns

        public Vector3 Target
        {
            get { return this.target; }
            set
            {
                this.target = value;
                // Cancels any running Movement before starting a new one toward the value, so only
                // one glide runs at a time.
                StopCoroutine("Movement");
                StartCoroutine("Movement", target);
            }
        }
        #endregion
        #region Others
        IEnumerator Movement(Vector3 target)
        {
            Debug.Log("Movement");
            // The Lerp rate starts at 0.2 per second and grows by a factor of (1 + 3·deltaTime)
            // each frame, up to smoothing, while more than 30% of the starting distance remains;
            // the last 30% uses smoothing directly. The loop ends within 0.05 units of the target
            // and does not run when the holder is already there.
            float currentSmot= 0.2f;
            float startDistance = Vector3.Distance(go_holder.transform.position, target);
            while (Vector3.Distance(go_holder.transform.position, target) > 0.05f)
            {
                if (Vector3.Distance(go_holder.transform.position, target) > 0.30f * startDistance)
                {
                    go_holder.transform.position = Vector3.Lerp(go_holder.transform.position, target, currentSmot * Time.deltaTime);
                    // Maps the camera holder's Y linearly onto the background holder's Y: at
                    // kameraHolderOff it sits at pozadinaHolderOff, and at kameraHolderOn at
                    // pozadinaHolderOn. The value named zDrag goes into Y.
                    float zDrag = (pozadinaHolderOff - (kameraHolderOff - go_holder.transform.position.y) / koeficijentPomeraj);
                    go_pozadine.transform.position = new Vector3(go_pozadine.transform.position.x, zDrag, go_pozadine.transform.position.z);
                    if (currentSmot < smoothing)
                    {
                        currentSmot *= (1 + 3 * Time.deltaTime);
                    }

                }
                else
                {
                    go_holder.transform.position = Vector3.Lerp(go_holder.transform.position, target, smoothing * Time.deltaTime);
                    float zDrag = (pozadinaHolderOff - (kameraHolderOff - go_holder.transform.position.y) / koeficijentPomeraj);
                    go_pozadine.transform.position = new Vector3(go_pozadine.transform.position.x, zDrag, go_pozadine.transform.position.z);
                }
                // WaitForEndOfFrame resumes once per frame, after rendering.
                yield return new WaitForEndOfFrame();
            }
        }
        IEnumerator MyWaitFunction(float delay)
        {
            // Waits frame by frame until delay seconds of scaled game time have passed.
            float timer = Time.time + delay;

            while (Time.time < timer)
            {
                yield return null;
            }
        }
        // Opcija koja se poziva na dupli tap 
        public void RestartToStartValue()
        {
            // Target's setter starts a glide back to the holder's Awake position, while the doll
            // jumps back at once and the field of view is set to 18.
            Target = startPosition;
            go_doll.transform.position = startPositionDoll;
            thisCamera.fieldOfView = 18;
        }
        #endregion
        #region Awake
        void Awake()
        {
            // Camera-holder travel per unit of background travel: (26.9478 - 26.36067) / (27.19028
            // - 26.99893) ≈ 3.07, so the background moves about a third as far.
            koeficijentPomeraj = (kameraHolderOff - kameraHolderOn) / (pozadinaHolderOff - pozadinaHolderOn);
            // Found by exact name. The positions cached here are what RestartToStartValue returns
            // to, so Awake must run before the objects are moved.
            go_doll = GameObject.Find("Postolje");
            go_holder = GameObject.Find("holder kamere");
            go_pozadine = GameObject.Find("HolderPozadine");
            startPosition = go_holder.transform.position;
            startPositionDoll = go_doll.transform.position;

        }

        #endregion
        #region RayCast
        /// <summary>
        /// Vraca iz kog renderera 
        /// </summary>
        /// <param name="vector">OBAVEZNO SE SALJE PO Z BLIZI KAMERI</param>
        /// <returns>Ko je pogodjen</returns>
        private String RaycastFunction(Vector3 vector)
        {
            // Only the x and y of the screen point set the ray. The method returns the hit
            // collider's name, or an empty string when nothing is hit.
            Ray theRay = thisCamera.ScreenPointToRay(vector); // This creates a ray from where the mouse is, when clicked
            RaycastHit hit;

            if (Physics.Raycast(theRay, out hit))
            {
                return (hit.collider.name );
            }
            return String.Empty;
        }
        #endregion 
        #region Variables
        //Region 1
        public Camera selectedCamera;
        /// <summary>
        /// Not assigned in this class, so it has to be set from outside; zoom, drag scaling,
        /// rotation speed and raycasts all read it.
        /// </summary>
        public Camera thisCamera;
        public GameObject go_doll;
        GameObject go_holder, go_pozadine;
        
        /// <summary>
        /// Static, so every instance shares it.
        /// </summary>
        public static  bool isRotateDoll = false;
        //Region 2

       
        float pressed;
        float end;
        float speed;
        Vector3 startPosition, startPositionDoll;

        bool isDoubleTouch;
        DateTime startTimeTap, startTimeDouble ;

        float touchDelta; 
        float speedTouch0, speedTouch1;

        /// <summary>
        /// A gesture sets at most one of isDrag and isZoom, and both are cleared together.
        /// </summary>
        bool isDrag ; //  ------- start touches -------
        bool isZoom ;
	    private float speedZoom = 1300.0f; // The rate of zoom
        Vector2 prevDist =new Vector2(0,0);
		Vector2 curDist =new Vector2(0,0);
        public float MINSCALE = 2; // The nearest away you can zoom
		public float MAXSCALE = 5; // The furthest away you can zoom
        public float minPinchSpeed = 5f; // Minimum speed of pinch out and pinch in
		public float varianceInDistances = 5f; // Max distance in difference that the two touches can move within
		Vector2 startPosition0 = Vector2.zero;
		Vector2 startPosition1 = Vector2.zero;
        

        //Region 3
        float kameraHolderOff = 26.9478f;
		float kameraHolderOn = 26.36067f;
		float pozadinaHolderOff = 27.19028f;
        float pozadinaHolderOn = 26.99893f;
        /// <summary>
        /// Computed in Awake from the four values above.
        /// </summary>
        float koeficijentPomeraj;
		///Drag i zoom
		private Vector3 target;
		/// <summary>
		/// Upper Lerp rate per second for Movement.
		/// </summary>
		public float smoothing = 0.5f;
		/// <summary>
		/// X = 1000 is the no-previous-midpoint marker that Update tests and restores.
		/// </summary>
		Vector3 lastTargetDrag = new Vector3(1000,1000,1000);
        #endregion
         
 }
