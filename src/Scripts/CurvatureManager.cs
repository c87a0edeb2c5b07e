/*
 * Bends the world through shaders. At Start it gathers every loaded material that uses one of
 * eight listed shaders, then pushes offset as "_QOffset" and a distance as "_Dist". Each Update,
 * unless disabled, it drifts offset.x toward a target. Once the target is reached, it moves by
 * half the maximum or minimum bound in a random direction, clamped to that bound. Runs in edit
 * mode too, and the last awakened instance is exposed statically.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

[ExecuteInEditMode]
public class CurvatureManager : MonoBehaviour
{
    [Serializable]
    public class CurveParameters
    {
        public float MaxHorizontal = 30.0f;
        public float MinHorizontal = -30.0f;

        public float ChangeCurveSpeed = 1.0f;

        public float Distance = 30.0f;
    }
    
    public Vector4 offset = Vector4.zero;
    public Vector4 DEBUG_offset = Vector4.zero;
    public CurveParameters Parameters;

    List<Material> materials;

    public float nextChangeTimer = 0.0f;
    public System.Random _rand = new System.Random();

    public float nextHorizontalCurve = 0.0f;
    private float horizontalStartPosition = 0.0f;

    public float currentSpeed = 0;
    public bool DEBUG_UpdateCurve;
    public bool DisableDinamicCurvature;

    public static volatile CurvatureManager instance;

    void Awake()
    {
        materials = new List<Material>();
        instance = this;
    }

    void Start()
    {
        // FindObjectsOfTypeAll also returns loaded assets outside the scene; materials loaded
        // after Start are not collected.
        Material[] mats = Resources.FindObjectsOfTypeAll(typeof(Material)) as Material[];
        foreach (Material m in mats)
        {
            if (m.shader.name == "Custom/Curved lightmapped" || m.shader.name == "QuantumTheory/CubeMapBendSpecLMCut" || m.shader.name == "Custom/bend lm spec" || m.shader.name == "Custom/bend lm spec map" || m.shader.name == "Custom/bend ambient" || m.shader.name == "Custom/bend lm fix" || m.shader.name == "Custom/bend unlit" || m.shader.name == "Custom/bend spec")
                materials.Add(m);
        }

        SetCurve(offset);
        SetDistance(Parameters.Distance);
        SetDistance(100);
        nextHorizontalCurve = offset.x;
    }
    
    void Update()
    {
        if (!DisableDinamicCurvature)
        {
            if (nextHorizontalCurve == offset.x)
            {
                if (_rand.NextDouble() > 0.5)
                {
                    // From 0 with the defaults, the target becomes 15 or -15. From 30, an upward
                    // pick clamps back to 30 and equals offset.x, so a new roll happens next
                    // frame.
                    nextHorizontalCurve += Parameters.MaxHorizontal * 0.5f;

                    if (nextHorizontalCurve > Parameters.MaxHorizontal)
                        nextHorizontalCurve = Parameters.MaxHorizontal;
                }
                else
                {
                    nextHorizontalCurve += Parameters.MinHorizontal * 0.5f;

                    if (nextHorizontalCurve < Parameters.MinHorizontal)
                        nextHorizontalCurve = Parameters.MinHorizontal;
                }

                if (nextHorizontalCurve < offset.x) horizontalStartPosition = -1.0f;
                else horizontalStartPosition = 1.0f;
            }

            if (nextHorizontalCurve != offset.x)
            {
                float step = Time.deltaTime * (Parameters.ChangeCurveSpeed);

                // Lerp from a to a+dir by step equals a + dir*step, so offset.x moves
                // ChangeCurveSpeed units per second; 15 units at speed 1 take about 15 s.
                offset.x = Mathf.Lerp(offset.x, offset.x + horizontalStartPosition, step);

                // Clamping past the target makes offset.x equal it exactly, which the equality
                // test above needs before it picks the next target.
                if (horizontalStartPosition == (-1.0f))
                {
                    if (offset.x < nextHorizontalCurve)
                        offset.x = nextHorizontalCurve;
                }
                else
                {
                    if (offset.x > nextHorizontalCurve)
                        offset.x = nextHorizontalCurve;
                }

                SetCurve(offset);
            }

            SetDistance(Parameters.Distance);
            SetDistance(200);
        }
    }

    float GetHorizontalCurve()
    {
        return (float)_rand.NextDouble() * (Parameters.MaxHorizontal - Parameters.MinHorizontal) + Parameters.MinHorizontal;
    }

    void SetCurve(Vector4 value)
    {
        foreach (Material m in materials)
            m.SetVector("_QOffset", value);
    }

    void SetDistance(float value)
    {
        foreach (Material m in materials)
            m.SetFloat("_Dist", value);
    }
}
