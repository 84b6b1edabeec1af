/*
 * Counts full turns of an angle reading in quarter-turn steps while enabled by OnStart. Each
 * Update fixes startPoint on the first non-negative reading and derives the current quarter's
 * reference from startPoint and partialCounter. It then sets nextAngle and prevAngle 90 degrees
 * either side for RotateRight and RotateLeft to test. Four quarters make one rotation; after
 * totalRotations of them it raises HANDLE_ROTATIONS_COMPLETE and stops itself.
 */
using UnityEngine;
using System;

public class RotationManager : MonoBehaviour
{
	public int totalRotations = 1;

	public enum ROTATION
	{
		RIGHT,
		LEFT,
		BOTH

	}

    public ROTATION rotation = ROTATION.BOTH;

    public enum LOCALROTATION
    {
        RIGHT,
        LEFT
    }

    public LOCALROTATION localRotation;

	int partialCounter = 0;
	int rotationsDone = 0;
	
    double startPoint = -1;
    double nextAngle;
    double prevAngle;

    public Boolean onStart { get; set; }

    public void OnStart()
    {
        rotationsDone = 0;
        startPoint = -1;
        onStart = true;
    }

    public void OnStop()
    {
        onStart = false;
    }

	void Update()
	{

    if (!onStart)
        return;

		angle = CheckForAngle ();
	
		// A negative reading means no angle; clearing startPoint makes the next valid reading a
		// new origin with partialCounter zeroed.
		if (angle < 0) {
			startPoint = -1;
			return;
		}

		if (startPoint < 0) {
			startPoint = angle;
			partialCounter = 0;
			
		}


        double tmpStartPoint;

        if (localRotation == LOCALROTATION.LEFT)
        {
            // E.g. startPoint 50 after one left quarter gives -40, wrapped to 320, so nextAngle is
            // 410 and prevAngle is 230.
            tmpStartPoint = startPoint - partialCounter * 90;
            if (tmpStartPoint <= 0)
                tmpStartPoint += 360;
            
        }
        else if (localRotation == LOCALROTATION.RIGHT)
        {
            tmpStartPoint = startPoint + partialCounter * 90;
            if (tmpStartPoint >= 360)
                tmpStartPoint -= 360;
        }
        else {
            tmpStartPoint = startPoint;
        }

        nextAngle = tmpStartPoint + 90;
        prevAngle = tmpStartPoint - 90;
        

        // In RIGHT or LEFT mode a quarter the other way zeroes partialCounter but keeps
        // rotationsDone; in BOTH mode it also resets rotationsDone and switches localRotation, so
        // only uninterrupted turns in one direction add up.
        switch (rotation)
		{
			case ROTATION.RIGHT:
				if (RotateRight (angle))
                {
                    partialCounter++;
                    localRotation = LOCALROTATION.RIGHT;

                }
				if (RotateLeft (angle))
					partialCounter = 0;

				break;
			case ROTATION.LEFT:
				if (RotateLeft (angle))
                {
					partialCounter++;
                    localRotation = LOCALROTATION.LEFT;

                }
				if (RotateRight (angle))
					partialCounter = 0;
					
				break;
			case ROTATION.BOTH:
				if (RotateRight (angle)) {
                    if (localRotation == LOCALROTATION.RIGHT)
                    {
                        partialCounter++;
                    }
                    else
                    {
                        partialCounter = 0;
                        rotationsDone = 0;
                        localRotation = LOCALROTATION.RIGHT;
                   }
				} 

				if (RotateLeft (angle)) {
                    if (localRotation == LOCALROTATION.LEFT)
                    {
                        partialCounter++;
                    }
                    else
                    {
                        partialCounter = 0;
                        localRotation = LOCALROTATION.LEFT;
                        rotationsDone = 0;
                    }
                }
				break;
		}

		// The single-rotation event fires after the completion event too, carrying this and the
		// direction.
		if (partialCounter == 4) 
        {
			partialCounter = 0;
			rotationsDone++;

			if (rotationsDone >= totalRotations) {
				rotationsDone = 0;
				EventManager.TriggerEvent ("HANDLE_ROTATIONS_COMPLETE", new System.Object[]{ this });

                OnStop();
			} 
			EventManager.TriggerEvent ("HANDLE_SINGLE_ROTATION_COMPLETE", new System.Object[]{ this, localRotation });
		}

	}




	public double angle;
	public double CheckForAngle()
	{
		return -1;

	}

    /// <summary>
    /// Passing x first measures from the +y axis toward +x, then shifts negatives into [0, 360);
    /// y=0, x=1 gives 90.
    /// </summary>
    public double CorrectedAtan2(double y, double x)
    {
        double bearing = System.Math.Atan2(x, y);
        if (bearing < 0.0)
        {
            bearing += System.Math.PI * 2;
        }

        bearing = bearing * Mathf.Rad2Deg;

        return  bearing;
    }

    /// <summary>
    /// True when angle lies in the 90-degree band starting at nextAngle, wrapped past 360:
    /// nextAngle 300 accepts angle &gt;= 300 or &lt; 30, and 370 becomes 10 and accepts [10, 100).
    /// nextAngle is rewritten in place, and Update recomputes it each frame.
    /// </summary>
    public Boolean RotateRight(double angle)
    {
        Boolean rotationCompleted = false;

       
        if (nextAngle > 270 && nextAngle < 360)
        {

            if (angle >= nextAngle || angle < nextAngle - 270)
            {
                                   rotationCompleted = true;
            }
            

        }
        else if (nextAngle >= 360)
        {
            nextAngle -= 360;

            if (angle >= nextAngle && angle < nextAngle  + 90)
            {
                rotationCompleted = true;
            }
            
            
        }
        else
        {
            if (angle >= nextAngle && angle < nextAngle + 90)
            {
                rotationCompleted = true;
            }

        }

        return rotationCompleted;
    }

    /// <summary>
    /// Mirror of RotateRight for the band just below prevAngle: 40 accepts angle &lt; 40 or &gt;=
    /// 310, and -80 becomes 280 and accepts [190, 280), again rewriting prevAngle.
    /// </summary>
    public Boolean RotateLeft(double angle)
    {

        Boolean rotationCompleted = false;


        if (prevAngle < 90 && prevAngle > 0)
        {
            if (angle < prevAngle || angle >= prevAngle + 270)
            {
       
                rotationCompleted = true;
            }

        }
        else if (prevAngle <= 0)
        {

            prevAngle += 360;


             if (angle < prevAngle  && angle >= prevAngle - 90)
            {
                rotationCompleted = true;
            }

        }
        else {
            if (angle < prevAngle && angle >= prevAngle -90)
            {
                rotationCompleted = true;
            }

        }

        return rotationCompleted;
    }

}
