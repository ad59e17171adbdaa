using System;
using UnityEngine;

public class AttackListenner : MonoBehaviour
{
    public ColliderType mColliderType;

    public Action<ColliderType> OnTriggerEnterCB;

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Hits on another object carrying AttackListenner are ignored, so two attack boxes touching
    /// never report a hit; wall hits are logged and dropped.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        //自己攻击自己
        if (collision.gameObject.GetComponent<AttackListenner>() != null)
            return;

        //碰到墙特殊处理
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            Debug.Log("目标为墙");
            return;
        }


        // Only reports which collider of this unit fired; with no subscriber the hit is silently
        // lost.
        OnTriggerEnterCB?.Invoke(mColliderType);
       
    }
}
