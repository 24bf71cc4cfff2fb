/*
 * Stores a CharacterJoint's settings in serialized fields so the joint can be removed and later
 * rebuilt on the same GameObject. CopyValuesAndDestroyJoint reads every joint property into the
 * matching field and then destroys the joint. CreateJoint adds a new joint and writes the same
 * fields back. Calling CreateJoint before any copy gives a joint built from whatever the fields
 * currently hold.
 */
using UnityEngine;

public class CharacterJointHandler : MonoBehaviour {

    // CharacterJoint properties
    public Rigidbody ConnectedBody;
    public Vector3 Anchor;
    public Vector3 Axis;
    public bool AutoConfigureConnectedAnchor;
    public Vector3 ConnectedAnchor;
    public Vector3 SwingAxis;
    public SoftJointLimit LowTwistLimit;
    public SoftJointLimit HighTwistLimit;
    public SoftJointLimit Swing1Limit;
    public SoftJointLimit Swing2Limit;
    public float BreakForce;
    public float BreakTorque;
    public bool EnableCollision;



    /// <summary>
    /// The context menu runs in the editor, so this passes true to take the DestroyImmediate path.
    /// It does nothing when no joint is on this object.
    /// </summary>
    [ContextMenu("CopyValuesAndDestroyJoint")]
    public void Helper() {
        CharacterJoint characterJoint = GetComponent<CharacterJoint>();
        if (characterJoint != null)
            CopyValuesAndDestroyJoint(characterJoint, true);
    }

    /// <summary>
    /// All values are read before the destroy call, since the joint is unusable afterwards.
    /// isInEditor picks DestroyImmediate, which edit mode needs, over Destroy, which removes the
    /// component at the end of the frame.
    /// </summary>
    public void CopyValuesAndDestroyJoint(CharacterJoint characterJoint, bool isInEditor = false) {
        ConnectedBody = characterJoint.connectedBody;
        Anchor = characterJoint.anchor;
        Axis = characterJoint.axis;
        AutoConfigureConnectedAnchor = characterJoint.autoConfigureConnectedAnchor;
        ConnectedAnchor = characterJoint.connectedAnchor;
        SwingAxis = characterJoint.swingAxis;
        LowTwistLimit = characterJoint.lowTwistLimit;
        HighTwistLimit = characterJoint.highTwistLimit;
        Swing1Limit = characterJoint.swing1Limit;
        Swing2Limit = characterJoint.swing2Limit;
        BreakForce = characterJoint.breakForce;
        BreakTorque = characterJoint.breakTorque;
        EnableCollision = characterJoint.enableCollision;

        // Destroy the character joint
        if (isInEditor)
            DestroyImmediate(characterJoint);
        if (!isInEditor)
            Destroy(characterJoint);
    }

    public CharacterJoint CreateJoint() {
        // AddComponent attaches a fresh joint to this GameObject, and each stored field then
        // overwrites its default.
        CharacterJoint characterJoint = gameObject.AddComponent<CharacterJoint>();
        characterJoint.connectedBody = this.ConnectedBody;
        characterJoint.anchor = this.Anchor;
        characterJoint.axis = this.Axis;
        characterJoint.autoConfigureConnectedAnchor = this.AutoConfigureConnectedAnchor;
        characterJoint.connectedAnchor = this.ConnectedAnchor;
        characterJoint.swingAxis = this.SwingAxis;
        characterJoint.lowTwistLimit = this.LowTwistLimit;
        characterJoint.highTwistLimit = this.HighTwistLimit;
        characterJoint.swing1Limit = this.Swing1Limit;
        characterJoint.swing2Limit = this.Swing2Limit;
        characterJoint.breakForce = this.BreakForce;
        characterJoint.breakTorque = this.BreakTorque;
        characterJoint.enableCollision = this.EnableCollision;
        return characterJoint;
    }

    /// <summary>
    /// This uses the runtime Destroy, unlike the editor path above, so the handler goes away at
    /// frame end after the new joint exists.
    /// </summary>
    public void CreateJointAndDestroyThis() {
        this.CreateJoint();
        Destroy(this);
    }
}
