/*
 * Holds serializable driving settings for an AI path point: reversing and braking switches plus
 * motor, speed and distance thresholds. ToString joins most of these values into one string.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AiPointCondition {

    public bool backwardEnable;
    public bool brakeEnable=true;
    public float backwardMinAngleOffset= 90;

    public float maxMotorInput =1;
    public float brakeDistacne=1;


    public float stopMaxSpeed=1;
    public float actionMinSpeed =1;

    public float speedDownDistacne =1;
    public float stopMaxDistance=1;

    /// <summary>
    /// Each value is prefixed with " -&gt; " in the order brake, backward, motor, brake distance,
    /// stop speed, action speed, slow-down distance, stop distance. backwardMinAngleOffset is not
    /// part of the string.
    /// </summary>
    public string ToString ()
    {
        string str = string.Empty;

        str += " -> " + brakeEnable;
        str += " -> " + backwardEnable;
        str += " -> " + maxMotorInput;
        str += " -> " + brakeDistacne;
        str += " -> " + stopMaxSpeed;
        str += " -> " + actionMinSpeed;
        str += " -> " + speedDownDistacne;
        str += " -> " + stopMaxDistance;
        return str;
    }
}
