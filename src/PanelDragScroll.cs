/*
 * On click, scrolls the assigned draggable panel by delta, negated when isLeft is set; nothing
 * happens when no panel is assigned.
 */
using UnityEngine;
using System.Reflection;

public class PanelDragScroll : MonoBehaviour {
	[Obfuscation(Exclude=true)]
	public UIDraggablePanel draggablePanel;
	public bool isLeft = false;
	public float delta = 1.0f;

	[Obfuscation(Exclude = true)]
	void OnClick(){
		if (draggablePanel != null) {
			draggablePanel.Scroll(isLeft?-delta:delta);
		}
	}
}
