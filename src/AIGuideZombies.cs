/*
 * Drives a scripted guide zombie. Born puts it on layer 17, faces it toward a fixed point and
 * plays idle, and ChangeMove switches it to walk. A trigger hit from a collider named BlowFly
 * knocks it back along an ObliqueThrow arc, and the arc's callback calls Exit, which removes it
 * from GuideManager and destroys it. Born must run first because it fetches the Animator that
 * every animation call uses.
 */
using UnityEngine;

public class AIGuideZombies : MonoBehaviour
{
    Vector3 targetPos = new Vector3(0, 0, 105.72f);
    Animator anim;
    public void Born(Vector3 _pos)
    {
        ChangeLayer(transform);
        transform.position = _pos;
        transform.LookAt(targetPos);
        anim = transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        ChangeAnim(ZombieAnimType.idle.ToString());
    }
    /// <summary>
    /// Recurses through every descendant, so the whole hierarchy ends up on layer 17, not only the
    /// root.
    /// </summary>
    void ChangeLayer(Transform _tran)
    {
        _tran.gameObject.layer = 17;
        foreach (Transform item in _tran)
        {
            ChangeLayer(item);
        }
    }
    public void ChangeMove()
    {
        ChangeAnim(ZombieAnimType.walk.ToString());
    }
    public void Update()
    {

    }
    public void ChangeAnim(string _str)
    {
        anim.SetTrigger(_str);
    }
    public void OnTriggerEnter(Collider _col)
    {
        if (_col.name == "BlowFly")
        {
            anim.SetTrigger("down");
            Vector3 pos = _col.transform.position;
            transform.LookAt(new Vector3(pos.x, transform.position.y, pos.z));
            Vector2 targetVe2 = new Vector2(_col.transform.position.x, _col.transform.position.z);
            // Pushes away from the collider on the ground plane. With the collider at (0,0) and
            // the zombie at (3,4), this gives (3,4)/5*2 = (1.2,1.6).
            Vector2 forceDir = (new Vector2(transform.position.x, transform.position.z) - targetVe2).normalized * 2;
            ObliqueThrow hitBullet = gameObject.AddComponent<ObliqueThrow>();
            hitBullet.StartMove(forceDir, 6.5f, 70, 0, (GameObject go) =>
            {
                Exit();
            });
        }
    }

    public void OnCollisionEnter(Collision _col)
    {
        DebugGame.Log("碰撞" + _col);
    }
    public void Exit()
    {
        GuideManager.Inst.RemoveAIGuideZombie(this);
        Destroy(gameObject);
    }
}
