/*
 * Turns touches on a tk2d collider into hero commands. Pressing one of the player's own heroes
 * selects it, dragging aims it at another actor or at a map point, and releasing sends OnUp; a
 * press can also click a dropped gem. While a press is held, UpdatePosition is subscribed to
 * tk2dUIManager's input update, and mbColliderActive records this so the handler is added and
 * removed only once. Disabling the component cancels a held hero and clears the state.
 */
using UnityEngine;

public class BattleOps : MonoBehaviour
{
    private Vector2 mDown = Vector2.zero;
    /// <summary>
    /// True while UpdatePosition is subscribed to OnInputUpdate.
    /// </summary>
    private bool mbColliderActive = false;
    public tk2dUIItem mCollider = null;
    private Ray mRay;
    private RaycastHit mHit;
    /// <summary>
    /// mpActor is the self hero being held; mpTarget is the actor currently aimed at and is never
    /// the held hero itself.
    /// </summary>
    private Actor mpActor = null;
    private Actor mpTarget = null;

    void OnEnable()
    {
        if (mCollider)
        {
            mCollider.OnDown += OnColliderDown;
            mCollider.OnRelease += OnColliderRelease;
        }
    }

    void OnDisable()
    {
        if (mCollider)
        {
            mCollider.OnDown -= OnColliderDown;
            mCollider.OnRelease -= OnColliderRelease;
        }

        if (mbColliderActive)
        {
            // Instance is read only when Instance__NoCreate shows that a manager already exists.
            if (tk2dUIManager.Instance__NoCreate != null)
            {
                tk2dUIManager.Instance.OnInputUpdate -= UpdatePosition;
            }
            mbColliderActive = false;
        }
        if (this.mpActor != null)
        {
            this.mpActor.OnCancel();
        }
        this.mpActor = null;
        this.mpTarget = null;
    }

    void OnColliderDown()
    {
        Vector3 _ops;
        // A press that lands on anything other than a self hero clears mpActor, but the input
        // update is still subscribed until release.
        Hit(0, out _ops, out this.mpActor);
        if (this.mpActor != null && this.mpActor.IsSelfHero())
        {
            this.mDown = mCollider.Touch.position;
            this.mpActor.OnDown();
        }
        else
        {
            this.mpActor = null;
        }

        if (!mbColliderActive)
        {
            tk2dUIManager.Instance.OnInputUpdate += UpdatePosition;
        }
        mbColliderActive = true;
    }
    void OnColliderRelease()
    {
        if (mbColliderActive)
        {
            tk2dUIManager.Instance.OnInputUpdate -= UpdatePosition;
        }
        mbColliderActive = false;

        if (this.mpActor != null)
        {
            this.mpActor.OnUp();
        }
        this.mpActor = null;
        this.mpTarget = null;
    }
    private void UpdatePosition()
    {
        if (this.mpActor != null)
        {
            Vector3 _ops;
            Hit(1, out _ops, out mpTarget);
            mpTarget = mpTarget == this.mpActor ? null : mpTarget;
            if (this.mpTarget != null)
            {
                this.mpActor.PointTo(mpTarget);
            }
            else
            {
                // With no target, the drag distance in screen units decides. From (100,100) to
                // (130,140) the distance is 50, so the hero gets PointToNull; beyond 60 it points
                // at the hit position clamped by Scene.Clamp2Scope.
                Vector2 _dpos = mCollider.Touch.position - this.mDown;
                if (_dpos.magnitude > 60.0f)
                {
                    this.mpActor.PointTo(Scene.Clamp2Scope(_ops));
                }
                else
                {
                    this.mpActor.PointToNull();
                }
            }
        }
    }
    /// <summary>
    /// State 0 (press) tries the Hero layer, then the Drop layer, and otherwise projects the touch
    /// into the world. State 1 (drag) tries Monster, then Hero. In state 1 a Hero hit replaces any
    /// Monster actor and is set to null for a self hero; with no Hero hit, the Monster actor is
    /// kept but pos falls back to the projected touch.
    /// </summary>
    void Hit(int state, out Vector3 pos, out Actor actor)
    {
        pos = Vector3.zero;
        actor = null;
        this.mRay = Camera.main.ScreenPointToRay(this.mCollider.Touch.position);

        if (state == 0)
        {
            if (Physics.Raycast(this.mRay, out this.mHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Hero")))
            {
                pos = mHit.point;
                if (this.mHit.transform != null && this.mHit.transform.parent != null)
                {
                    actor = this.mHit.transform.parent.gameObject.GetComponentInChildren<Actor>();

                    if (actor.IsOppositeHero())
                    {
                        actor = null;
                    }
                }
            }
            else if (Physics.Raycast(this.mRay, out this.mHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Drop")))
            {
                pos = mHit.point;
                if (this.mHit.transform != null)
                {
                    DropGem _gem = this.mHit.transform.gameObject.GetComponentInChildren<DropGem>();
                    if (_gem != null)
                    {
                        _gem.OnGemClick();
                    }
                }
            }
            else
            {
                // The touch position is a Vector2, so it is projected with z 0, and the depth is
                // then recomputed from the y height.
                pos = Camera.main.ScreenToWorldPoint(this.mCollider.Touch.position);
                pos.z = Scene.Height2ZValue(pos.y);
            }
        }
        else
        {
            if (Physics.Raycast(this.mRay, out this.mHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Monster")))
            {
                pos = mHit.point;
                if (this.mHit.transform != null && this.mHit.transform.parent != null)
                {
                    actor = this.mHit.transform.parent.gameObject.GetComponentInChildren<Actor>();
                }
            }

            if (Physics.Raycast(this.mRay, out this.mHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Hero")))
            {
                pos = mHit.point;
                if (this.mHit.transform != null && this.mHit.transform.parent != null)
                {
                    actor = this.mHit.transform.parent.gameObject.GetComponentInChildren<Actor>();

                    if (actor.IsSelfHero())
                    {
                        actor = null;
                    }
                }
            }
            else
            {
                pos = Camera.main.ScreenToWorldPoint(this.mCollider.Touch.position);
                pos.z = Scene.Height2ZValue(pos.y);
            }
        }
    }
}
