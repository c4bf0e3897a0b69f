// A plain stand-in for NGUI's UIPanel: the panel whose objects RefreshUI updates.
using UnityEngine;

public class UIPanel : MonoBehaviour { }
