using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帧动画
/// </summary>
public class UIFrameAnimate : MonoBehaviour
{
    /// <summary>
    /// 动画数据
    /// </summary>
    [Serializable]
    public class AniData
    {
        public string name;
        public Sprite[] sprites;
        /// <summary>
        /// speed is seconds per frame, not a rate: 0.1 shows about ten frames a second.
        /// </summary>
        public float speed = 1;
        public bool loop = true;
    }

    public AniData[] aniDataList;

    float timer;

    /// <summary>
    /// Keeps counting across changes to a looping animation. UpdateFrame wraps it per animation.
    /// </summary>
    private int curFrameIndex = 0;

    /// <summary>
    /// 当前帧动画数据
    /// </summary>
    public AniData curAniData;

    /// <summary>
    /// 动画索引
    /// </summary>
    public int _aniIndex = 0;

    /// <summary>
    /// 动画名
    /// </summary>
    [HideInInspector]
    public string _aniName = "";

    /// <summary>
    /// 动画索引
    /// </summary>
    public int aniIndex
    {
        set
        {
            // Setting the current index again does nothing, so it does not restart the animation.
            if (this._aniIndex != value)
            {
                this._aniIndex = value;
                //重新设置动画
                SetAnimation(this._aniIndex);
            }
        }
        get
        {
            return _aniIndex;
        }
    }

    /// <summary>
    /// 动画名称
    /// </summary>
    public string aniName
    {
        set
        {
            if (value != this._aniName)
            {
                this._aniName = value;
       
                //查找动画数据
                for (int i = 0; i < aniDataList.Length; i++)
                {
                    // The first entry with a matching name wins. An unknown name is stored but
                    // leaves the animation unchanged.
                    if (this._aniName == aniDataList[i].name)
                    {
                        this.aniIndex = i;
                        return;
                    }
                }
            }
        }

        get
        {
            return _aniName;
        }
    }

    /// <summary>
    /// 脚本创建时初始化
    /// </summary>
    void Awake()
    {
        // Calls SetAnimation directly because the property setter would skip the unchanged
        // serialized index.
        SetAnimation(_aniIndex);
    }

    /// <summary>
    /// 用名字设置动画
    /// </summary>
    /// <param name="name"></param>
    void SetAnimation(string name)
    {
        //名字设置动画
        if (name != this._aniName)
        {
            this._aniName = name;
            //查找动画数据
            for (int i = 0; i < aniDataList.Length; i++)
            {
                if (this._aniName == aniDataList[i].name)
                {
                    this.aniIndex = i;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 用索引来设置动画
    /// </summary>
    /// <param name="index"></param>
    void SetAnimation(int index)
    {
        //限制索引值
        index = Mathf.Clamp(index, 0, this.aniDataList.Length - 1);
        //数组为空不操作
        if (aniDataList.Length == 0)
        {
            return;
        }
        this.curAniData = aniDataList[index];
        // A non-looping animation plays from its first frame.
        if (!this.curAniData.loop)
        {
            this.curFrameIndex = 0;
        }
        // Keeps the name in step with the chosen index.
        this._aniName = this.curAniData.name;
        UpdateFrame();
    }

    /// <summary>
    /// 更新帧动画数据
    /// </summary>
    void UpdateFrame()
    {
        // Wrapped in a local copy, so the field keeps counting: with 5 sprites, a counter of 7
        // shows frame 2, or the last frame 4 when the animation does not loop.
        var frameIndex = this.curFrameIndex;
        //资源长度为0时返回
        if (curAniData.sprites.Length == 0)
        {
            return;
        }
        //刷新索引帧
        frameIndex = curAniData.loop ? frameIndex % curAniData.sprites.Length : Mathf.Clamp(frameIndex, 0, curAniData.sprites.Length - 1);

        Sprite sprite = null;
        if (frameIndex < curAniData.sprites.Length)
        {
            sprite = curAniData.sprites[frameIndex];
        }
        //加载帧动画到Image
        GetComponent<UnityEngine.UI.Image>().sprite = sprite;
    }

    void Update()
    {
        this.timer += Time.deltaTime;
        // At most one frame per Update. The timer resets to 0 and drops any overshoot, so a long
        // frame never skips sprites.
        if (this.timer >= this.curAniData.speed)
        {
            this.timer = 0;
            this.curFrameIndex += 1;
            //更新图集帧动画
            this.UpdateFrame();
        }
    }
}
