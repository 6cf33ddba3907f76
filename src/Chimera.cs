/*
 * On start, puts the attachment found at attachmentPath in the chosen skeleton data into the named
 * slot of this object's Spine skeleton.
 */
using UnityEngine;
using Spine.Unity;

public class Chimera : MonoBehaviour {
	public SkeletonDataAsset skeletonDataSource;
	[SpineAttachment(dataField:"skeletonDataSource", returnAttachmentPath:true)]
	public string attachmentPath;
	[SpineSlot] public string targetSlot;

	void Start () {
		var skeletonRenderer = GetComponent<SkeletonRenderer>();
		skeletonRenderer.skeleton.FindSlot(targetSlot).Attachment = SpineAttachment.GetAttachment(attachmentPath, skeletonDataSource);
	}
}
