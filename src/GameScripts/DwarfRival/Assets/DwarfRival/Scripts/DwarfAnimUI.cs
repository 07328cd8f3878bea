/*
 * Drives the card and chest animations of the dwarf mode board. Card flips are coroutines that
 * interpolate the Y euler angle of each DwarfCardCellUI. Shuffle, level-change and chest sequences
 * play Spine clips through SpineAnim and wait for the duration it returns. Each sequence reports
 * its end through one of the public events, so callers start an animation and continue in the
 * handler. useAnglesIndex records cards opened one at a time: all-card flips leave those cards
 * alone, and OpenAllUseCard restores them. Chest contents are handed to DwarfBoxItemUI, and its
 * move-end event is relayed as BoxItemMoveEnd while this component is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//------------------------------------
// 矮人族Anim
//------------------------------------

public class DwarfAnimUI : MonoBehaviour
{
    /// <summary>
    /// Spine clip names passed to SpineAnim; the reset clip is played after the shuffle and
    /// level-change clips and by ResetAnim.
    /// </summary>
    private const string resetAnimName = "kongzhen";                      // 重置动画
    private const string shuffleAnimName = "xipai";                       // 洗牌动画
    /// <summary>
    /// OpenNewLevel picks this clip when _isLast is false and the next one when it is true.
    /// </summary>
    private const string openNewLevelAnimName = "gaizhang";               // 换牌前的动画
    private const string openLastLevelAnimName = "gaizhang2";             // 换牌前的动画
    private const string openNewFloorLockAnimName = "kaisuo";             // 开始新的解锁动画
    /// <summary>
    /// For each chest pair below, the first name is chosen when _isLast is true and the second when
    /// it is false.
    /// </summary>
    private const string showGoldBoxFloorAnimName = "jinxiangdaiji";      // 黄金箱子
    private const string showSilverBoxFloorAnimName = "yinxiangdaiji";    // 白银箱子
    private const string openGoldBoxFloorAnimName = "jinxiangdakai";      // 开启的黄金箱子
    private const string openSilverBoxFloorAnimName = "yinxiangdakai";    // 开启的白银箱子
    private const string showGoldBoxAnimName    = "jinxiangdakai2";       // 打开的黄金箱子
    private const string showSilverBoxAnimName  = "yinxiangdakai2";       // 打开的白银箱子
    //---------------------------------------

    public float rotateSpeed;                                             // 卡片旋转速度 
    /// <summary>
    /// Y euler angles, in degrees, for a face-up and a face-down card; only Y is ever written, and
    /// X and Z are kept from the transform.
    /// </summary>
    public float openCardAngles;                                          // 打开卡片的角度
    public float closeCardAngles;                                         // 关闭卡片的角度
    /// <summary>
    /// Its BoxItemMoveEnd event is subscribed in OnEnable and removed in OnDisable, and ShowBoxItem
    /// and ResetBoxItem forward to it.
    /// </summary>
    public DwarfBoxItemUI dwarfBoxItem;                                   // 矮人族物品ui
    public DwarfCardCellUI[] cardObjList;                                 // 卡片对象列表
    /// <summary>
    /// boxAnimation plays the chest clips and skeletonAnimation the shuffle and level-change clips;
    /// both are reset by ResetAnim, and each sequence first moves its skeleton to a fixed local
    /// position and rotation.
    /// </summary>
    public SkeletonAnimation boxAnimation;                                // 动画
    public SkeletonAnimation skeletonAnimation;                           // 动画

    /// <summary>
    /// Indices of cards opened singly; AddCardIndex keeps it free of duplicates and ClearAll
    /// empties it, while YieldAllCard skips these cards and OpenAllUseCard shows them open.
    /// </summary>
    private List<int> useAnglesIndex = new List<int>();         // 使用的道具卡片索引

    /// <summary>
    /// Every event below is raised with null, except OpenCardEnd, which carries the card index.
    /// </summary>
    public event GameEventCallBack ShuffleStart;                // 洗牌开始
    public event GameEventCallBack ShuffleEnd;                  // 洗牌结束
    public event GameEventCallBack OpenNewLevelEnd;             // 翻牌结束
    public event GameEventCallBack OpenBoxFloorEnd;             // 开启宝箱层结束
    public event GameEventCallBack OpenCardEnd;                 // 卡片打开结束
    public event GameEventCallBack OpenAllCardEnd;              // 所有卡片打开
    public event GameEventCallBack CloseAllCardEnd;             // 所有卡片关闭  
    public event GameEventCallBack BoxItemMoveEnd;              // 开启宝箱移动结束
    public event GameEventCallBack LockNewFloorEnd;             // 解锁新的层结束 
    
    /// <summary>
    /// 开启的时候，绑定消息
    /// </summary>
    void OnEnable(){

        // Subscribing here and unsubscribing in OnDisable keeps one handler per enable cycle, so
        // BoxItemMoveEnd is not relayed twice after re-enabling.
        if (null == dwarfBoxItem)
        {
            Debug.LogError("dwarfBoxItem value null");
            return;
        }

        dwarfBoxItem.BoxItemMoveEnd += OnBoxItemMoveEnd;
    }

    /// <summary>
    /// 关闭的时候，不再监听消息
    /// </summary>
    void OnDisable()
    {

        if (null == dwarfBoxItem)
        {
            Debug.LogError("dwarfBoxItem value null");
            return;
        }

        dwarfBoxItem.BoxItemMoveEnd -= OnBoxItemMoveEnd;
    }

    #region 提供功能(卡片翻转动画&&洗牌动画&&开启新的卡片动画&&宝箱层打开动画)
    /// <summary>
    /// 卡片翻转动画
    /// </summary>
    public void LerpOpenAllCard()
    {
        // Type 0 rotates every card not in useAnglesIndex from closed to open and ends with
        // OpenAllCardEnd.
        StartCoroutine(YieldAllCard(closeCardAngles, openCardAngles, 0));
    }

    /// <summary>
    /// 卡片关闭动画
    /// </summary>
    public void LerpCloseAllCard()
    {
        // Type 1 rotates the other way, hides the stars from the halfway point on, and ends with
        // CloseAllCardEnd.
        StartCoroutine(YieldAllCard(openCardAngles, closeCardAngles, 1));
    }

    /// <summary>
    /// 单张卡片翻开动画
    /// </summary>
    /// <param name="_cardIndex"></param>
    public void LerpOpenCard(int _cardIndex)
    {
        // The index is recorded before the flip starts, so an all-card flip begun meanwhile skips
        // this card.
        AddCardIndex(_cardIndex);
        StartCoroutine(YieldCard(_cardIndex));
    }
    
    /// <summary>
    /// 设置所有翻开卡片
    /// </summary>
    public void OpenAllCard(){
        // Sets every card at once, including those in useAnglesIndex, and raises no event.
        AllCard(openCardAngles);
    }

    /// <summary>
    /// 设置所有关闭卡片
    /// </summary>
    public void CloseAllCard()
    {
        AllCard(closeCardAngles);
    }

    /// <summary>
    /// 设置所有使用的卡片
    /// </summary>
    public void OpenAllUseCard()
    {
        if(null == cardObjList)
        {
            Debug.LogError("cardList value null");
            return;
        }

        for(int _index = 0; _index < cardObjList.Length; _index ++)
        {
            // Example: with useAnglesIndex holding 1 and 3 and five cards, cards 1 and 3 end at
            // openCardAngles and cards 0, 2 and 4 at closeCardAngles.
            float _value = (useAnglesIndex.Contains(_index) ? openCardAngles : closeCardAngles);
            cardObjList[_index].transform.eulerAngles = new Vector3(cardObjList[_index].transform.eulerAngles.x, _value, cardObjList[_index].transform.eulerAngles.z);
        }
    }

    /// <summary>
    /// 洗牌动画
    /// </summary>
    public void Shuffle()
    {
        if (ShuffleStart != null)
        {
            // ShuffleStart fires synchronously before the clip starts; ShuffleEnd fires from the
            // coroutine once the clip's length has elapsed.
            ShuffleStart(null);
        }
        StartCoroutine(YieldShuffle());
    }

    /// <summary>
    /// 换牌动画
    /// </summary>
    public void OpenNewLevel(bool _isLast = false)
    {
        string _animName = _isLast ? openLastLevelAnimName: openNewLevelAnimName; 
        StartCoroutine(YieldOpenNewLevel(_animName));
    }

    /// <summary>
    /// 开启宝箱层动画
    /// </summary>
    public void ShowBoxFloor(bool _isLast = false)
    {
        if(null == skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            return;
        }

        // Rotation and position are set before playing because YieldOpenBoxFloor places the same
        // skeleton at a slightly different position.
        boxAnimation.transform.eulerAngles = Vector3.zero;
        boxAnimation.transform.localPosition = new Vector3(152, -248, -12);
        SpineAnim.Play(boxAnimation, _isLast ? showGoldBoxFloorAnimName : showSilverBoxFloorAnimName, true, 0.8f);
    }

    /// <summary>
    /// 开启宝箱层等待状态
    /// </summary>
    /// <param name="_isLast"></param>
    public void ShowOpenBoxFloor(bool _isLast = false)
    {
        if (null == skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            return;
        }

        boxAnimation.transform.eulerAngles = Vector3.zero;
        boxAnimation.transform.localPosition = new Vector3(152, -248, -12);
        // Shows the opened-chest state; YieldOpenBoxFloor calls this once the opening clip is
        // nearly over.
        SpineAnim.Play(boxAnimation, _isLast ? showGoldBoxAnimName : showSilverBoxAnimName, false, 0.8f);
    }

    /// <summary>
    /// 打开宝箱层动画
    /// </summary>
    /// <param name="_bagItemList"></param>
    /// <param name="_isLast"></param>
    public void OpenBoxFloor(List<BagItem> _bagItemList, bool _isLast = false)
    {
        // The clip choice and _isLast are passed together so that the opened state shown
        // afterwards matches the chest that was opened.
        StartCoroutine(YieldOpenBoxFloor(_bagItemList, _isLast ? openGoldBoxFloorAnimName : openSilverBoxFloorAnimName, _isLast));
    }

    /// <summary>
    /// 显示物品动画
    /// </summary>
    /// <param name="_bagItemList"></param>
    /// <param name="_anim"></param>
    public void ShowBoxItem(List<BagItem> _bagItemList, bool _anim = true)
    {
        if(!dwarfBoxItem)
        {
            Debug.LogError("dwarfBoxItem value null");
            return;
        }

        // With _anim true the items slide to their slots and BoxItemMoveEnd is raised when they
        // arrive; with false they are placed at once.
        dwarfBoxItem.ShowBoxItem(_bagItemList, _anim);
    }

    /// <summary>
    /// 解锁新的层动画
    /// </summary>
    public void LockNewFloor()
    {
        StartCoroutine(YieldLockNewFloor());
    }

    /// <summary>
    /// 重置动画
    /// </summary>
    public void ResetAnim()
    {
        if (!skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            return;
        }

        // Both skeletons go back to the reset clip, which replaces any chest, shuffle or level
        // clip still showing.
        SpineAnim.Play(boxAnimation, resetAnimName, false, 0.8f);
        SpineAnim.Play(skeletonAnimation, resetAnimName, false, 0.8f);
    }


    /// <summary>
    /// 清除所有动画
    /// </summary>
    public void ClearAllAnim()
    {
        // Stopping the coroutines first also drops their pending end events, so listeners waiting
        // on ShuffleEnd, OpenNewLevelEnd and the like are not called for the interrupted sequence.
        StopAllCoroutines();
        ResetAnim();
    }

    /// <summary>
    /// 增加物品卡片索引
    /// </summary>
    /// <param name="_cardIndex"></param>
    public void AddCardIndex(int _cardIndex)
    {
        if(null == useAnglesIndex)
        {
            Debug.LogError("useAnglesIndex value null");
            return;
        }

        // A duplicate index is ignored, so calling this twice for the same card has no further
        // effect.
        if(!useAnglesIndex.Contains(_cardIndex))
        {
            useAnglesIndex.Add(_cardIndex);
        }
    }

    /// <summary>
    /// 清除所有卡片索引
    /// </summary>
    public void ClearAll()
    {
        if (null == useAnglesIndex)
        {
            Debug.LogError("useAnglesIndex value null");
            return;
        }

        // Clears only the index list; card rotations stay as they are until OpenAllUseCard,
        // CloseAllCard or a flip sets them.
        useAnglesIndex.Clear();
    }
    #endregion

    #region 功能函数(所有卡片同步-翻开或者关闭)
    /// <summary>
    /// 所有卡片同步
    /// </summary>
    /// <param name="_anglesValue"></param>
    void AllCard(float _anglesValue)
    {
        if(null == cardObjList)
        {
            Debug.LogError("cardList value null");
            return;
        }

        //表面
        for (int _index = 0; _index < cardObjList.Length; _index++)
        {
            // Only Y changes; X and Z are read back from the current transform.
            cardObjList[_index].transform.eulerAngles = new Vector3(cardObjList[_index].transform.eulerAngles.x, _anglesValue, cardObjList[_index].transform.eulerAngles.z);
        }
    }
    #endregion

    #region 协程函数
    /// <summary>
    /// 洗牌
    /// </summary>
    /// <returns></returns>
    IEnumerator YieldShuffle()
    {
        if (!skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            yield break;
        }

        // The coroutine waits for the duration SpineAnim.Play returns, then plays the reset clip
        // and raises ShuffleEnd.
        skeletonAnimation.transform.localPosition = new Vector3(151, -248, -16);
        skeletonAnimation.transform.eulerAngles = Vector3.zero;
        yield return new WaitForSeconds(SpineAnim.Play(skeletonAnimation, shuffleAnimName, false, 0.8f));
        SpineAnim.Play(skeletonAnimation, resetAnimName, false, 0.8f);
        if (ShuffleEnd != null)
        {
            ShuffleEnd(null);
        }
    }

    /// <summary>
    /// 新的层结束动画
    /// </summary>
    /// <param name="_animName"></param>
    /// <returns></returns>
    IEnumerator YieldOpenNewLevel(string _animName)
    {
        if (!skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            yield break;
        }
        // Level-change clips play at this position with an 18 degree Z tilt, while the shuffle
        // plays untilted.
        skeletonAnimation.transform.localPosition = new Vector3(132, -112, -16);
        skeletonAnimation.transform.eulerAngles = new Vector3(0, 0, 18);

        yield return new WaitForSeconds(SpineAnim.Play(skeletonAnimation, _animName, false, 0.8f));
        SpineAnim.Play(skeletonAnimation, resetAnimName, false, 0.8f);
        if (OpenNewLevelEnd != null)
        {
            OpenNewLevelEnd(null);
        }
    }

    /// <summary>
    /// 打开宝箱
    /// </summary>
    /// <param name="_bagItemList"></param>
    /// <param name="_animName"></param>
    /// <param name="_isLast"></param>
    /// <returns></returns>
    IEnumerator YieldOpenBoxFloor(List<BagItem> _bagItemList, string _animName, bool _isLast)
    {
        if (!skeletonAnimation)
        {
            Debug.LogError("skeletonAnimation value null");
            yield break;
        }

        boxAnimation.transform.eulerAngles = Vector3.zero;
        boxAnimation.transform.localPosition = new Vector3(148, -255, -12);
        // Waiting 0.8 s less than the clip length lets the opened state take over before the clip
        // ends; for example, a 2.0 s clip gives a 1.2 s wait. OpenBoxFloorEnd is raised before the
        // items are shown, so its handlers run before the item slide begins.
        yield return new WaitForSeconds(SpineAnim.Play(boxAnimation, _animName, false, 0.8f) - 0.8f);
        ShowOpenBoxFloor(_isLast);
        if (OpenBoxFloorEnd != null)
        {
            OpenBoxFloorEnd(null);
        }

        ShowBoxItem(_bagItemList);
    }

    /// <summary>
    /// 关闭物品框
    /// </summary>
    public void CloseBoxItem(bool _isLast)
    {
        // The items are hidden first, then the level-change clip plays, and OpenNewLevelEnd marks
        // the end of the whole step.
        ResetBoxItem();
        OpenNewLevel(_isLast);
    }

    /// <summary>
    /// 重置物品框
    /// </summary>
    public void ResetBoxItem()
    {
        if (!dwarfBoxItem)
        {
            Debug.LogError("dwarfBoxItem value null");
            return;
        }

        dwarfBoxItem.ResetBoxItem();
    }

    /// <summary>
    /// 物品移动结束
    /// </summary>
    void OnBoxItemMoveEnd(object msg)
    {
        // Relays the item panel's arrival as this component's own event, with null in place of the
        // original argument.
        if (BoxItemMoveEnd != null)
        {
            BoxItemMoveEnd(null);
        }
    }
    #endregion

    #region 协程函数
    /// <summary>
    /// 卡片翻开动画
    /// </summary>
    /// <param name="_cardIndex"></param>
    /// <returns></returns>
    IEnumerator YieldCard(int _cardIndex)
    {
        if (cardObjList == null)
        {
            Debug.LogError("cardList value null");
            yield break;
        }

        // An out-of-range index or a missing card ends the coroutine without OpenCardEnd being
        // raised.
        if (_cardIndex < 0 || _cardIndex >= cardObjList.Length)
        {
            Debug.LogError("_cardIndex value error");
            yield break;
        }

        if (!cardObjList[_cardIndex])
        {
            Debug.LogError("cardList _cardIndex value error");
            yield break;
        }

        float _tempTime = 0;
        // Keeps the X and Z values from the start of the flip.
        Vector3 tempEulerAngles = cardObjList[_cardIndex].transform.eulerAngles;
        while (true)
        {
            // Waiting one frame before the first step means the card first moves on the next
            // frame. Progress grows by Time.deltaTime * rotateSpeed each frame, so a rotateSpeed
            // of 2 finishes in about 0.5 s; with a rotateSpeed of 0, progress never reaches 1 and
            // OpenCardEnd is never raised.
            yield return null;
            _tempTime += Time.deltaTime * rotateSpeed;
            // The flip always starts from closeCardAngles, whatever the current angle is, and
            // Mathf.Lerp clamps its factor, so the last frame lands exactly on openCardAngles.
            cardObjList[_cardIndex].transform.eulerAngles = new Vector3(tempEulerAngles.x, Mathf.Lerp(closeCardAngles, openCardAngles, _tempTime), tempEulerAngles.z);
            if (_tempTime >= 1)
            {
                if (OpenCardEnd != null)
                {
                    OpenCardEnd(_cardIndex);
                }
                break;
            }
        }
    }


    /// <summary>
    /// 卡片翻转动画
    /// </summary>
    /// <param name="_leftAngles"></param>
    /// <param name="_rightAngles"></param>
    /// <param name="_type"></param>
    /// <returns></returns>
    IEnumerator YieldAllCard(float _leftAngles, float _rightAngles, int _type)
    {
        if (cardObjList == null)
        {
            Debug.LogError("cardList value null");
            yield break;
        }
        if(null == useAnglesIndex)
        {
            Debug.LogError("useAnglesIndex value null");
            yield break;
        }

        float _tempTime = 0;
        while (true)
        {
            yield return null;
            _tempTime += Time.deltaTime * rotateSpeed;

            for (int i = 0; i < cardObjList.Length; i++)
            {
                if(useAnglesIndex.Contains(i))
                {
                    continue;
                }

                // Only Y differs between the two vectors, so this checks whether the card is
                // within 0.05 degrees of the target; such cards are snapped onto it.
                if (Vector3.Distance(cardObjList[i].transform.eulerAngles, new Vector3(cardObjList[i].transform.eulerAngles.x, _rightAngles, cardObjList[i].transform.eulerAngles.z)) < 0.05f)
                {
                    cardObjList[i].transform.eulerAngles = new Vector3(cardObjList[i].transform.eulerAngles.x, _rightAngles, cardObjList[i].transform.eulerAngles.z);
                }
                else
                {
                    cardObjList[i].transform.eulerAngles = new Vector3(cardObjList[i].transform.eulerAngles.x, Mathf.Lerp(_leftAngles, _rightAngles, _tempTime), cardObjList[i].transform.eulerAngles.z);
                }
            }

            // From the halfway point on, CloseStar is called on every card, including those in
            // useAnglesIndex, on each frame until the loop ends.
            if (_tempTime >= 0.5f && _type == 1)
            {
                for (int i = 0; i < cardObjList.Length; i++)
                {
                    cardObjList[i].CloseStar();
                }
            }

            // All cards share one progress value, so they finish together and the end event fires
            // once.
            if (_tempTime >= 1)
            {
                if(_type == 0)
                {
                    if (OpenAllCardEnd != null)
                    {
                        OpenAllCardEnd(null);
                    }
                }
                else
                {
                    if(CloseAllCardEnd != null)
                    {
                        CloseAllCardEnd(null);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 绘制新的层动画
    /// </summary>
    /// <returns></returns>
    IEnumerator YieldLockNewFloor()
    {
        // Waits for the length that SpineAnim.GetSkeletonAnimationLeng reports for the unlock clip
        // on skeletonAnimation, then raises LockNewFloorEnd; this coroutine does not play the clip
        // itself.
        yield return new WaitForSeconds(SpineAnim.GetSkeletonAnimationLeng(skeletonAnimation, openNewFloorLockAnimName));
        if (LockNewFloorEnd != null)
        {
            LockNewFloorEnd(null);
        }
    }
    #endregion
}
