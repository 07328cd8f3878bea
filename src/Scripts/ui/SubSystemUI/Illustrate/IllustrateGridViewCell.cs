using UnityEngine;

/// <summary>
/// 图鉴切换中心的GridView单元
/// </summary>
public class IllustrateGridViewCell : tk2dUIGridViewCell
{
    #region Inspector Data

    public tk2dUIModel mdlCharactar;
    public tk2dUILabel lblName;
    public tk2dUILabel lblDesc;

    #endregion

    #region member field
    #endregion

    #region member function

    /// <summary>
    /// 更新UI数据
    /// </summary>
    /// <param name="id"></param>
    /// <param name="name"></param>
    /// <param name="desc"></param>
    public void UpdateUIData(  int id , string name , string desc )
    {
        lblName.text = name;
        lblDesc.text = desc;
    }

    #endregion
}
