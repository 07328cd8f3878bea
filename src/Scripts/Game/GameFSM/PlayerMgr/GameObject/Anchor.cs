/*
 * Holds eleven named attachment transforms for a character, looks one up by a numeric code, and
 * moves their local z between -1 and 1 to match a facing direction. SetDirection rewrites each
 * transform's z while keeping x and y, and reads the current rotations of body and body_bg to
 * choose their sign. Detach, also reached through Dispose, unparents whatever hangs under seven of
 * the anchors. OnDestroy drops all references when the component is destroyed.
 */
using UnityEngine;

public class Anchor : MonoBehaviour{
    /// <summary>
    /// Scratch values reused by SetDirection; localPosition returns a Vector3 copy, so each edited
    /// value must be assigned back to the transform before it takes effect.
    /// </summary>
    Vector3 mPos;
    Quaternion mLocalRot;

    public Transform catk, patk1, patk2, eatk, head, face, body, foot_fg, foot_bg, head_st, body_bg;

    /// <summary>
    /// Codes 1 to 11 map to the anchors in the order the fields are declared; any other code, such
    /// as 0 or 12, falls back to foot_fg instead of returning null.
    /// </summary>
    public Transform GetAnchor(int anchor)
    {
        if(anchor==1)return catk;
        if(anchor==2)return patk1;
        if(anchor==3)return patk2;
        if(anchor==4)return eatk;
        if(anchor==5)return head;
        if(anchor==6)return face;
        if(anchor==7)return body;
        if(anchor==8)return foot_fg;
        if(anchor==9)return foot_bg;
        if(anchor==10)return head_st;
        if(anchor==11)return body_bg;

		return foot_fg;
    }

    /// <summary>
    /// Left puts catk, patk1, patk2, eatk, head, head_st, face and foot_fg at z = -1 and foot_bg at
    /// z = 1; any other direction uses the opposite signs. Every transform touched here must be
    /// assigned, since none of them is checked for null.
    /// </summary>
    public void SetDirection(AHeadDir dir){
        if (dir == AHeadDir.Left)
        {
            mPos = catk.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            catk.localPosition = mPos;

            mPos = patk1.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            patk1.localPosition = mPos;

            mPos = patk2.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            patk2.localPosition = mPos;

            mPos = eatk.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            eatk.localPosition = mPos;

            mPos = head.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            head.localPosition = mPos;

            mPos = head_st.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            head_st.localPosition = mPos;

            mPos = face.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            face.localPosition = mPos;

            mLocalRot = body.localRotation;

            // eulerAngles.y lies in 0 to 360, so this picks only angles from 0 up to 90; a body
            // turned 180 about y takes the else branch and, facing Left, gets z = 1 instead of -1.
            if (Mathf.Abs(mLocalRot.eulerAngles.y) < 90)
            {
                mPos = body.localPosition;
                mPos.Set(mPos.x, mPos.y, -1);
                body.localPosition = mPos;
            }
            else 
            {
                mPos = body.localPosition;
                mPos.Set(mPos.x, mPos.y, 1);
                body.localPosition = mPos;
            }

            mLocalRot = body_bg.localRotation;
            
            // For the same rotation, body_bg gets the sign opposite to body: facing Left with y =
            // 0, body_bg gets z = 1 where body got -1.
            if (Mathf.Abs(mLocalRot.eulerAngles.y) < 90)
            {
                mPos = body_bg.localPosition;
                mPos.Set(mPos.x, mPos.y, 1);
                body_bg.localPosition = mPos;
            }
            else
            {
                mPos = body_bg.localPosition;
                mPos.Set(mPos.x, mPos.y, -1);
                body_bg.localPosition = mPos;
            }

            mPos = foot_fg.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            foot_fg.localPosition = mPos;

            mPos = foot_bg.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            foot_bg.localPosition = mPos;
        }
        else
        {
            mPos = catk.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            catk.localPosition = mPos;

            mPos = patk1.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            patk1.localPosition = mPos;

            mPos = patk2.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            patk2.localPosition = mPos;

            mPos = eatk.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            eatk.localPosition = mPos;

            mPos = head.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            head.localPosition = mPos;

            mPos = head_st.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            head_st.localPosition = mPos;

            mPos = face.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            face.localPosition = mPos; 

            mLocalRot = body.localRotation;

            if (Mathf.Abs(mLocalRot.eulerAngles.y) < 90)
            {
                mPos = body.localPosition;
                mPos.Set(mPos.x, mPos.y, 1);
                body.localPosition = mPos;
            }
            else
            {
                mPos = body.localPosition;
                mPos.Set(mPos.x, mPos.y, -1);
                body.localPosition = mPos;
            }

            mLocalRot = body_bg.localRotation;
            if (Mathf.Abs(mLocalRot.eulerAngles.y) < 90)
            {
                mPos = body_bg.localPosition;
                mPos.Set(mPos.x, mPos.y, -1);
                body_bg.localPosition = mPos;
            }
            else
            {
                mPos = body_bg.localPosition;
                mPos.Set(mPos.x, mPos.y, 1);
                body_bg.localPosition = mPos;
            }

            mPos = foot_fg.localPosition;
            mPos.Set(mPos.x, mPos.y, 1);
            foot_fg.localPosition = mPos;

            mPos = foot_bg.localPosition;
            mPos.Set(mPos.x, mPos.y, -1);
            foot_bg.localPosition = mPos;
        }
    }

    /// <summary>
    /// Only delegates to Detach; nothing else is released here.
    /// </summary>
    public void Dispose(){
        Detach();
    }

    /// <summary>
    /// catk, patk1, patk2 and eatk are left out, so children under those stay attached. Each anchor
    /// is null-checked, so calling this after OnDestroy has cleared the fields does nothing.
    /// </summary>
    public void Detach() //把所有骨骼载体的子级都remove
    {
        if (head != null)
        {
            head.DetachChildren();
        }
        if (head_st != null)
        {
            head_st.DetachChildren();
        }
        if (body_bg != null)
        {
            body_bg.DetachChildren();
        }
        if (face != null)
        {
            face.DetachChildren();
        }
        if (body != null)
        {
            body.DetachChildren();
        }
        if (foot_fg != null)
        {
            foot_fg.DetachChildren();
        }
        if (foot_bg != null)
        {
            foot_bg.DetachChildren();
        }
    }

    /// <summary>
    /// With the fields cleared, a later Detach does nothing and GetAnchor returns null for every
    /// code.
    /// </summary>
    void OnDestroy() {
        catk = null;
        patk1 = null;
        patk2 = null;
        eatk = null;
        head = null;
        face = null;
        body = null;
        foot_fg = null;
        foot_bg = null;
        head_st = null;
        body_bg = null;
    }
}
