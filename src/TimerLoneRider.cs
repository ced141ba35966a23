/*
 * Counts down an 18-second timer and shows its rounded value as a sprite from TimerIndicators, so
 * that array needs at least 19 entries. ResetTimer only raises a flag, and the next Update
 * restarts the count from 18 and turns counting on. Counting stops once the value reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class TimerLoneRider : MonoBehaviour
{
    public bool TimerOn = false;
    public bool TimerReset = false;
    public float TimerRealValue;

    public int TimerValue;

    public Image TimerObject;

    public Sprite[] TimerIndicators;

  
    // Start is called before the first frame update
    void Start()
    {
        TimerRealValue = 18;
    }

    // Update is called once per frame
    void Update()
    {
        if (TimerReset == true) 
        {
            TimerRealValue = 18;
            TimerReset = false;
            TimerOn = true;

        }

        TimerValue = Mathf.RoundToInt(TimerRealValue);
        TimerObject.sprite = TimerIndicators[TimerValue];
        
        if(TimerOn == true) 
        {
            TimerRealValue -= 1 * Time.deltaTime;

            if (TimerRealValue <= 0) 
            {
                TimerOn = false;

            } 
        
        }
    }

    public void ResetTimer() 
    {
        TimerReset = true;
    }
    public void NoAnswerReceived()
    {

    }

    }
