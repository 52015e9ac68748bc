/*
 * Turns mouse events on this collider into button behaviour: hover is tracked and mirrored to an
 * optional Animator, and a press while hovering and interactable fires Pressed and then onClick.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class D3Button : MonoBehaviour
{
	private Animator animator;
	private Collider collider;

	public UnityAction onClick;
	private bool hovering;
	public bool interactable = true;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		collider = GetComponent<Collider>();
	}

	private void OnMouseEnter()
	{
		if (animator != null)
		{
			animator.SetBool("Hovering", true);
		}

		hovering = true;
	}

	private void OnMouseExit()
	{
		if (animator != null)
		{
			animator.SetBool("Hovering", false);
		}

		hovering = false;
	}

	private void OnMouseDown()
	{
		if (!interactable || !hovering)
		{
			return;
		}

		if (animator != null)
		{
			animator.SetTrigger("Pressed");
			animator.SetBool("Hovering", false);
		}

		// Clearing hover means another click needs a fresh mouse enter first.
		hovering = false;
		onClick();
	}
}
