using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 노드들을 풀링으로 관리하고, 외부로 제공.
/// </summary>
internal class GuideActionPool
{
    /// <summary> 최대 허용 Action 리스트. </summary>
    protected uint m_nIDMaxCount;

    /// <summary> 아이디별 Action노드 정보 리스트 </summary>
    private Dictionary<uint, GuideAction> m_GuideList = new Dictionary<uint, GuideAction>();

    /// <summary> 풀 노드 리스트 </summary>
    private Queue<GuideAction> m_guideQueue = new Queue<GuideAction>();

    /// <summary>
    /// 생성자.
    /// </summary>
    /// <param name="nIDMaxCount"></param>
    public GuideActionPool(uint nIDMaxCount = 50u)
    {
        // 최대 출력 ID
        this.m_nIDMaxCount = nIDMaxCount;

        // 생성
        ReGenerate();
    }

    /// <summary>
    /// 리스트 재생성.
    /// </summary>
    public void ReGenerate()
    {
        // 클리어.
        m_guideQueue.Clear();
        // Indices start at 1, so idx 0 never appears on a pooled action. With the default count of
        // 50, ids 1 to 50 are queued.
        for (uint dwCount = 1; dwCount <= m_nIDMaxCount; dwCount++)
        {
            m_guideQueue.Enqueue(new GuideAction(dwCount));
        }
        // Actions already handed out lose their registration, so freeing them later does nothing
        // and they never return to the queue.
        m_GuideList.Clear();
    }

    /// <summary>
    /// 노드 할당/리스트에 추가.
    /// </summary>
    /// <returns></returns>
    public GuideAction CreateGuideAction( GuideActionKind action, string param = null, System.Action sendCallback = null)
    {
        // 리스트가 비었으면 새로 생성함.
        if (m_guideQueue.Count <= 0)
        {
            // When the queue runs dry, the pool grows by one action with the next id, e.g. 51
            // after 50, so ids stay unique and creation never fails.
            m_nIDMaxCount++;
            m_guideQueue.Enqueue(new GuideAction(m_nIDMaxCount));
        }

        // Dequeue로 기획과 개발자가 의도한대로 처리가 진행되도록 함.
        GuideAction guideAction = m_guideQueue.Dequeue();

        // 리스트 추가
        m_GuideList.Add(guideAction.idx, guideAction);

        // 액션 초기화
        guideAction.SetGuideAction(action, param, sendCallback);
        // The caller owns this action until it is passed back to FreeGuideAction.
        return guideAction;
    }

    /// <summary>
    /// 해제.
    /// </summary>
    /// <param name="guideAction"></param>
    public void FreeGuideAction(GuideAction guideAction)
    {
        // 리스트에서 제거.
        GuideAction registered;
        if (m_GuideList.TryGetValue(guideAction.idx, out registered) && ReferenceEquals(registered, guideAction))
        {
            // Only registered actions are requeued, so freeing the same action twice, or one the
            // pool did not issue, is ignored instead of placing a duplicate in the queue.
            m_GuideList.Remove(guideAction.idx);
            m_guideQueue.Enqueue(guideAction);
        }
    }
}
