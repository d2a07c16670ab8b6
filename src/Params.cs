/*
 * Keeps one shared UIParams instance in a static field, created on first request, that callers
 * read and write.
 */
using System;
using UnityEngine;


public class Params
{
    public static UIParams _uiParams;

    public static UIParams GetParamsInstance()
    {
        if (_uiParams == null)
        {
            _uiParams = new UIParams();
        }

        return _uiParams;
    }
}

public class UIParams
{
    public float eggPrice;
    public int pos;
    public int growState;

    public Action<AppleCollectUICloseType, JSONObject> _closeHandler;
}
