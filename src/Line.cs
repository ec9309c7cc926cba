/*
 * Draws a line renderer between two transforms each physics step. The Range stat level picks its
 * material, which is picked again whenever StaticData reports a stat change.
 */
using System;
using UnityEngine;

public class Line : MonoBehaviour
{
	LineRenderer RLine;
	Material myMaterial;

	public Material[] ColorMaterialsByLevelRange;
	Material currentMaterial {
		get
		{
			// Levels start at 1, so level 1 uses element 0.
			return ColorMaterialsByLevelRange[StaticData.StatLevels[StatType.Range] - 1];
		}
	}

	public Transform StartPoint;
	public Transform EndPoint;
	public Vector2 Scale = Vector2.one;
	// Use this for initialization
	void Start ()
	{
		RLine = GetComponent<LineRenderer>();
		RLine.sharedMaterial = currentMaterial;
		StaticData.OnStatsChange += SetMaterial;
		SetMaterial();
	}

	void FixedUpdate ()
	{
		RLine.SetPositions(new[] { StartPoint.position, EndPoint.position });

		var distance = Vector3.Distance(StartPoint.position, EndPoint.position);
		// Tiling grows with length, so 3 units give a y scale of 30; it is written to the shared
		// material, which other renderers using it also see.
		Scale.y = 10 * distance;
		myMaterial.SetTextureScale("_MainTex", Scale);
		myMaterial.SetTextureScale("_BumpMap", Scale);
	}

	void SetMaterial()
	{
		RLine.sharedMaterial = currentMaterial;
		myMaterial = RLine.sharedMaterial;
	}

	void OnDestroy()
	{
		StaticData.OnStatsChange -= SetMaterial;
	}
}
