/*
 * Holds a wheel's Transform and a lastSkidmark index that starts at -1.
 */
using UnityEngine;

public class WheelData {

    public Transform position;

    public int lastSkidmark = -1;

}
