/*
 * Wraps a Spine SkeletonAnimation. Start reads every animation's name and duration from the
 * skeleton data into two parallel arrays, and the play methods switch clips by name.
 * AttackControllerCharacter looks up AttackName in those arrays to time an attack, so AttackName
 * must match a clip name.
 */
using System;
using UnityEngine;
using Spine.Unity;
public class AnimationController : MonoBehaviour
{
    public float[] AnimationDuration; //Thời gian chạy của animation
    public string[] AnimationName; //Tên của tất cả animataion
 
    public string AttackName = "Attack";
    public string[] AttackNameArray;
    public string IdleName = "Idle";// idle 
    public string RunName = "Move";// np name
    public string JumpName; // jump
    public string DeadName = "Dead";
    public string GetHurtName;
    public string FireName;
    public string DefenceName;


    protected SkeletonAnimation _animation;
    protected int _length;

    void Start()
    {
        _animation = GetComponent<SkeletonAnimation>();
        // _animation is assigned only here, so every other method assumes Start has run.
        _length = _animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items.Length;
        AnimationDuration = new float[_length];
        AnimationName = new string[_length];
        for (int i = 0; i < _length; i++)
        {
            // Durations are divided by timeScale to give real seconds: a 1.2 s clip at timeScale 2
            // is stored as 0.6.
            AnimationDuration[i] = _animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Duration / _animation.timeScale;
            AnimationName[i] = _animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Name;
        }
        
    }
    public virtual void UpdateAnimationDuration()
    {
        // Reuses the array size set in Start, so this only works after Start, for example once
        // timeScale has changed.
        for (int i = 0;i< _length;i++)
        {
            AnimationDuration[i] = _animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Duration / _animation.timeScale;
            AnimationName[i] = _animation.skeletonDataAsset.GetSkeletonData(true).Animations.Items[i].Name;
        }
    }
    public virtual void Attack()
    {
        IsLoop(false);
        // checkk co nhieu aatack kg
        if (AttackNameArray.Length != 0)
        {
            // With several attack clips, one is chosen at random (the int max of Range is
            // exclusive, so every index can come up). It is stored in AttackName, which the attack
            // timing lookup then uses.
            AttackName = AttackNameArray[UnityEngine.Random.Range(0, AttackNameArray.Length)];
        }
        _animation.AnimationName = AttackName;

    }
    public virtual void Idle()
    {
        IsLoop(true);
        _animation.AnimationName = IdleName;
    }
    public void PlayRun()
    {
        IsLoop(true);
        // Any exception from setting the clip is swallowed here and in PlayJump, so the caller
        // carries on.
        try
        {
            _animation.AnimationName = RunName;
        }
        catch (Exception e) { }

    }
    public void PlayJump(bool isLoop = true)
    {
        IsLoop(isLoop);
        try
        {
            _animation.AnimationName = JumpName;
        }
        catch (Exception e) { }

    }
    public void PlayDeath(bool isLoop = true)
    {
        IsLoop(isLoop);
        _animation.AnimationName = DeadName;
    }
    public void PlayNone()
    {
        _animation.AnimationName = null;
    }
    public void GetHurt()
    {
        _animation.AnimationName = GetHurtName;
    }
    public void Fire()
    {
        _animation.AnimationName = FireName;
    }
    public void Defence(bool isLoop = true)
    {
        IsLoop(isLoop);
        _animation.AnimationName = DefenceName;
    }
    public void IsLoop(bool IsLoop)
    {
        _animation.loop = IsLoop;
    }
    public void PlayAnimationWithName(string _nameAnim)
    {
        _animation.AnimationName = _nameAnim;
    }
    public void PlayAnimationWithName(string _nameAnim, bool _isLoop)
    {
        IsLoop(_isLoop);
        _animation.AnimationName = _nameAnim;
    }
}
