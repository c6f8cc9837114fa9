using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoveUIImage : MonoBehaviour
{
	// UI图片移动速度
	public float speed = 0.1f;
	// Uv偏移值
	private float offset;
	private List<Material> allMaters = new List<Material>();

	// Use this for initialization
	void Start()
	{
		foreach (Transform child in transform)
		{
			if (child.name != "Mask")
			{
				allMaters.Add( child.GetComponent<Image>().material );
			}
		}
	}
	// Update is called once per frame
	void Update()
	{
		offset -= speed;
		if ( offset < 0 )
			offset = 1;

		foreach (var tMater in allMaters)
		{
			tMater.SetTextureOffset("_MainTex", new Vector2(0, offset));
		}
	}
}
