/*
 * Result screen that subscribes its confirm button in Awake; pressing confirm pops the current
 * game state.
 */
using UnityEngine;

public class PveThiefResultUi : MonoBehaviour {

    public GameObject winObj;
    public GameObject failObj;
    public tk2dUILabel goldObj;
    public tk2dUILabel expObj;
    public ItemContainer itemContainer;
    public tk2dUIItem confirmBtn;


    void Awake()
    {
        confirmBtn.OnClick += confirmBtnClick;

        getData(null);
    }

	private void getData(object param)
    {

    }

    private void confirmBtnClick()
    {
        State.msInst.PopState();
    }
}
