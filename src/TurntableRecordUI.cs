/*
 * Shows the lucky turntable reward history. Each enable binds the close button and requests the
 * history. The response is rendered by making the row count match the list, filling each row, then
 * rebuilding the layout after a short delay. A null or empty response hides the scroll view, and a
 * failed request changes nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurntableRecordUI : MonoBehaviour
{
    /** 奖励记录节点 */
    public GameObject objRecordList;

    /** 奖励记录视图区 */
    public GameObject objRecordListSV;

    /** 关闭按钮 */
    public Button btnClose;

    /** 奖励记录条目预制体 */
    public GameObject prefabRecordItem;

    private void OnEnable()
    {
        // 添加事件监听
        btnClose.onClick.AddListener(() => { GameCtrl.GetInstance().CloseTurntableRecordUI(); });

        // 获取幸运转盘记录
        RequestUtils.Request(
            Constant.TURNTABLE_HISTORY,
            null,
            (res) => { RenderTurntableRecordItems(res); },
            (errCode, err) => { }
        );
    }

    private void OnDisable()
    {
        // 移除事件监听
        btnClose.onClick.RemoveAllListeners();
    }

    /**
     * 渲染记录列表
     */
    public void RenderTurntableRecordItems(JSONObject jo)
    {
        // A null or empty list hides the scroll view instead of showing the old rows.
        if (jo == null || jo.IsNull)
        {
            this.objRecordListSV.gameObject.SetActive(false);
            return;
        }

        if (jo == null || jo.IsNull || jo.Count <= 0)
        {
            this.objRecordListSV.gameObject.SetActive(false);
            return;
        }

        // 创建渲染抽奖记录条目
        CreateRecordItems(jo);

        // 初始化数据
        InitRecordItems(jo);

        // The layout is rebuilt 0.1 s later so the content height fits the rows just added.
        LeanTween.delayedCall(0.1f, () =>
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(this.objRecordList.GetComponent<RectTransform>());
            this.objRecordList.GetComponent<ContentSizeFitter>().SetLayoutVertical();
        });
    }

    /**
     * 创建抽奖记录条目
     * @params listData 列表数据
     */
    private void CreateRecordItems(JSONObject listData)
    {
        this.objRecordListSV.gameObject.SetActive(true);
        // A positive diff adds rows and a negative one removes rows from the top; e.g. 5 items
        // with 8 existing rows removes 3.
        int diff = listData.Count - this.objRecordList.transform.childCount;
        if (diff > 0)
        {
            for (int i = 0; i < diff; i++)
            {
                GameObject.Instantiate(prefabRecordItem, this.objRecordList.transform);
            }
        }
        else
        {
            for (int i = 0; i < -diff; i++)
            {
                // DestroyImmediate takes the child out at once, so GetChild(0) returns a different
                // row on each pass.
                GameObject.DestroyImmediate(this.objRecordList.transform.GetChild(0).gameObject);
            }
        }
    }

    /**
     * 初始化抽奖记录条目
     * @params listData 列表数据
     */
    private void InitRecordItems(JSONObject listData)
    {
        // 初始化记录条目
        for (int i = listData.Count - 1; i >= 0; i--)
        {
            // Row i gets item i; create_time, name and count are passed to the row as read.
            var itemData = listData[i];
            long createTime = itemData["create_time"].i;
            string name = itemData["name"].str;
            int count = (int)itemData["count"].i;
            objRecordList.transform.GetChild(i).gameObject
                .GetComponent<TurntableRecordItem>()
                .Init(createTime, name, count);
        }
    }
}
