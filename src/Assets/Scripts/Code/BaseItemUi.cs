/*
 * Fills a grid cell's labels and icon from either a bag item or a drop item, and opens an item tip
 * anchored at the icon when its background button is pressed. SetData tries BagItem first and
 * falls back to DropItem only when that cast fails. The press handler later reads whichever item
 * was stored, and a bag item takes priority. The button is hooked up in Start, so presses before
 * Start has run do nothing. Two parallel sets of label fields (the *Obj and *Label fields) are
 * filled from the same data, each only when it is assigned.
 */
using System;
using UnityEngine;

/// <summary>
/// 物品Item
/// </summary>
public class BaseItemUi : BaseItem {
    /// <summary>
    /// Prefix placed before the count in numObj and numLabel; with an empty prefix and num 5 the
    /// text is just "5".
    /// </summary>
    public string numAddTxt = string.Empty;

    public tk2dUILabel levelObj;//等架UI物品
    public tk2dBaseSprite iconObj;//图片
    public tk2dUILabel nameObj;//名称
    public tk2dUILabel numObj;//数量
    public tk2dUILabel descObj;//描述

    public tk2dUILabel nameLabel;//名称
    public tk2dUILabel numLabel;//数量
    public tk2dUILabel descLabel;//描述
    public tk2dUILabel levelLabel;
    public tk2dUILabel gainLabel;//获得途径
    /// <summary>
    /// When true, SetData skips the id-specific scaling and head-sprite path and uses the plain
    /// icon name and scale from UIUtility.
    /// </summary>
    public bool hideFrame = false;

    private BagItem mItem;//Bag表中的物品结构
    private DropItem mDropItem;//DropItem表中的物品结构

    public tk2dSpriteCollectionData spriteCollectionData = null;
    public ETipsShowAlign tipsShowAlign = ETipsShowAlign.TopRight;

    //鼠标滑过显示信息tips
    public tk2dUIItem backBtn;
    /// <summary>
    /// When true, SetData places numLabel 40 units right of the x value measured from the name
    /// text, so the count follows the width of the name.
    /// </summary>
    public bool adaptive = false;
    public Vector2 numLabelPosition = new Vector2(0, 0);
    private void Start() {
        if (backBtn != null) {
            backBtn.OnDownUIItem += new System.Action<tk2dUIItem>(backBtnClick);
        }
    }

    /// <summary>
    /// 背景按钮点击响应
    /// </summary>
    /// <param name="uiItem"></param>
    private void backBtnClick(tk2dUIItem uiItem) {
        // Item 6000003 never opens a tip on press.
        if (mItem != null && mItem.id == 6000003u) return;

        //显示HeadID 大小
        Vector3 tipSize = Vector3.zero;
        // Tip size is a 56-unit base scaled by the icon's local scale; for example, scale 0.5
        // gives a 28 x 28 area.
        tipSize = new Vector3(56f * iconObj.transform.localScale.x, 56f * iconObj.transform.localScale.y);

        if (mItem != null) {
            UiTransmit.msInst.ShowItemTips(iconObj.transform.position, tipSize,
                tipsShowAlign, mItem);
        } else if (mDropItem != null) {
            // A drop item is wrapped in a temporary BagItem built from its id, with 0 and 1 as the
            // other constructor arguments, so the same tip call can show it.
            BagItem item = new BagItem((uint)mDropItem.id, 0, 1);
            UiTransmit.msInst.ShowItemTips(iconObj.transform.position, tipSize, tipsShowAlign, item);
        }
    }

    #region 接口 实现 父类对象
    /// <summary>
    /// 设置条目(数据接口)
    /// </summary>
    public override void SetData(object data) {
        BagItem tmp = data as BagItem;
        // Assigned even when the cast fails, so passing a DropItem clears any earlier bag item and
        // lets the press handler fall through to mDropItem.
        mItem = tmp;
        if (tmp != null) {
            if (levelObj != null) {
                levelObj.text = tmp.level.ToString();
            }
            if (nameObj != null) {
                nameObj.text = tmp.Name;
            }
            if (numObj != null) {
                numObj.text = numAddTxt + tmp.num.ToString();
            }
            if (descObj != null) {
                descObj.text = tmp.Desc;
            }
            if (gainLabel != null) {
                // Bag items carry no gain text, so the label is cleared rather than left showing
                // an earlier drop item's value.
                gainLabel.text = string.Empty;
            }

            if (levelLabel != null) {
                levelLabel.text = tmp.level.ToString();
            }
            if (nameLabel != null) {
                if (adaptive) {
                    // The measured size is kept in numLabelPosition and used by numLabel below, so
                    // nameLabel must be handled before numLabel.
                    numLabelPosition = nameLabel.getTextSize(tmp.Name);
                }
                nameLabel.text = tmp.Name;
            }
            if (numLabel != null) {
                if (adaptive) {
                    numLabel.transform.localPosition = new Vector3(numLabelPosition.x + 40, numLabel.transform.localPosition.y, numLabel.transform.localPosition.z);
                }
                // numLabel formats the count through UIUtility.GetNumDesc, while numObj above
                // shows the raw number.
                numLabel.text = numAddTxt + UIUtility.GetNumDesc((uint)tmp.num);
            }
            if (descLabel != null) {
                descLabel.text = tmp.Desc;
            }
            if (iconObj != null) {
                if (!hideFrame) {
                    // Item 6000003 takes its own path. With no spriteCollectionData it uses the
                    // generic icon lookup. Otherwise it destroys the icon's children and uses a
                    // fixed 1.5 scale with the given collection.
                    if (tmp.id == 6000003u) {
                        if (null == spriteCollectionData) {
                            iconObj.scale = UIUtility.getIconVector3FromId((int)tmp.id);
                            iconObj.SetSprite(UIUtility.getIconNameFromId((int)tmp.id));
                        } else {
                            for (int i = 0; i < iconObj.transform.childCount; i++) {
                                Destroy(iconObj.transform.GetChild(i).gameObject);
                            }
                            iconObj.scale = new Vector3((float)1.5, (float)1.5, (float)1);
                            iconObj.SetSprite(spriteCollectionData, UIUtility.getIconNameFromId((int)tmp.id));
                        }
                    } else {
                        // Item 6000002 is forced to unit scale; every other id takes its scale
                        // from UIUtility before the head sprite is set.
                        if (tmp.id == 6000002u) {

                            iconObj.scale = new Vector3((float)1, (float)1, (float)1);
                        } else {
                            iconObj.scale = UIUtility.getIconVector3FromId((int)tmp.id);
                        }
                        UIUtility.SetHeadSpriteName(iconObj, tmp.id, true);
                    }
                } else {
                    iconObj.scale = UIUtility.getIconVector3FromId((int)tmp.id);
                    iconObj.SetSprite(UIUtility.getIconNameFromId((int)tmp.id));
                }
            }
        } else {
            DropItem dItem = data as DropItem;
            // If data is neither type, both stored items end up null and a later press shows no
            // tip.
            mDropItem = dItem;
            if (dItem != null) {
                if (nameObj != null) {
                    nameObj.text = dItem.name;
                }
                if (numObj != null) {
                    numObj.text = dItem.num.ToString();
                }
                if (descObj != null) {
                    descObj.text = dItem.desc;
                }
                if (gainLabel != null) {
                    // Null and empty gain text both clear the label.
                    if (dItem.gain != null && dItem.gain != string.Empty) {
                        gainLabel.text = dItem.gain;
                    } else {
                        gainLabel.text = string.Empty;
                    }
                }
                if (nameLabel != null) {
                    nameLabel.text = dItem.name;
                }
                if (numLabel != null) {
                    numLabel.text = numAddTxt + dItem.num.ToString();
                }
                if (descLabel != null) {
                    descLabel.text = dItem.desc;
                }
                if (iconObj != null) {
                    // A nonzero id picks the sprite by id; with id 0 the sprite is chosen from
                    // icon and detailType instead.
                    if (dItem.id != 0) {
                        UIUtility.SetHeadSpriteName(iconObj, dItem.id);
                    } else {
                        UIUtility.SetHeadSpriteName(iconObj, dItem.icon, dItem.detailType, true);
                    }
                }
            }
        }
    }
    #endregion
}
