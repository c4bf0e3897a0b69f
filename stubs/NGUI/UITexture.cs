// A plain stand-in for NGUI's UITexture: a texture whose alpha, 1 opaque and 0 clear, is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour {
	public float alpha = 1;
}
