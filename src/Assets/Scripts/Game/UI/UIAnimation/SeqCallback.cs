/*
 * Delays an action through a DOTween sequence. Each GetSeq or SkillSeq call bumps id, so pending
 * callbacks from older sequences see a stale id and skip their action. A delay of zero or less
 * runs nothing.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SeqCallback {
    private Sequence seq;
    private int id = 0;

    public Sequence GetSeq(float _time, Action _ac) {
        SkillSeq();
        int _id = id;
        seq = DOTween.Sequence();
        if (_time >0 ) {
            seq.AppendInterval(_time).AppendCallback(()=> {
                if (_id == id) {
                   
                    _ac();
                }
                _ac = null;
            });
        }
        return seq;
    }

    public void SkillSeq() {
        id += 1;
        if (id > 1000000000) {
            id = 0;
        }
    }
}
