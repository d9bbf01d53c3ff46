/*
 * Holds the inputs and outputs of an AI decision step, plus a pool of reusable weighted neurons.
 * NeuronPool fills a queue with neurons numbered from 1 up to its limit, hands them out through
 * CreateNeuron, and tracks the live ones in a dictionary keyed by idx. FreeNeuron returns a neuron
 * to the queue. Each Neuron keeps its base weight, so a weight change is always worked out from
 * that base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIParam
{
    public bool isMyChance = false; // 내가 찬스볼인지  
    public int myStrokeCount = 0; // 나의 스트로크(테니스coin)
    public bool isMyRally = false; // 내가 랠리인지
    public bool isMyServe = false; // 내가 서브볼인지
    public JUDGEMENT otherTeamJudgement = JUDGEMENT.NONE;
    public bool isOtherTeamSkill = false;
    public ATTACK_PATTERN otherTeamPattern = ATTACK_PATTERN.NONE;
    public int otherTeamScore = 0;
    public bool[] isMySkillEnable = new bool[6];
    public float otherTeam_ballSpeed_avr = 0f;
    public float otherTeam_ballSpeed_now = 0f;
    public float otherTeam_direction_avr = 0f;
    public float otherTeam_direction_now = 0f;
    public P_DIRECTION require_direction;
    public bool isSimulate = false;
}

public class AIResult
{
	public JUDGEMENT judgement = JUDGEMENT.NONE;
    public JUDGEMENT_TIME judge_time;
    public int isSkillIndex = -1;
    public P_DIRECTION judge_direction;
    public float ball_ratio = 0f;
    public bool isLeaderSkillAttack = false;
}

public class Neuron
{
    public string id;
    float weight;
    float rev;
    float base_weight;
    public uint idx;

    public Neuron(uint idx)
    {
        this.idx = idx;
    }

    public Neuron(string id, float weight, float rev)
    {
        SetNeuron(id, weight, rev);
    }

    public void SetNeuron(string id, float weight, float rev)
    {
        this.id = id;
        this.rev = rev;
        this.weight = weight;
        this.base_weight = weight;
    }

    public void ModifyWeight(int modify, float rev2 = 0)
    {
        // The weight is rebuilt from base_weight on every call, so repeated calls don't add up;
        // for example, base 50, rev 5, modify 3 and rev2 0 give 65.
        weight = base_weight + (rev * modify) + rev2;
        // The result is clamped to the range 0 to 100, so base 90, rev 5 and modify 4 give 100.
        weight = Mathf.Max(weight, 0);
        weight = Mathf.Min(weight, 100);
    }

    public float GetWeight()
    {
        return weight;
    }
}

class NeuronPool
{
    /// <summary>
    /// The highest idx issued so far; it grows by one each time the queue runs dry.
    /// </summary>
    protected uint m_nIDMaxCount;

    /// <summary>
    /// Neurons currently handed out, keyed by idx.
    /// </summary>
    private Dictionary<uint, Neuron> m_NeuronList = new Dictionary<uint, Neuron>();
    private Queue<Neuron> m_neuronQueue = new Queue<Neuron>();

    public NeuronPool(uint nIDMaxCount = 50)
    {
        m_nIDMaxCount = nIDMaxCount;

        ReGenerate();
    }

    public void ReGenerate()
    {
        m_neuronQueue.Clear();
        uint nAddCount = 1;
        while(nAddCount <= m_nIDMaxCount)
        {
            m_neuronQueue.Enqueue(new Neuron(nAddCount));
            nAddCount++;
        }

        // Clearing forgets neurons created before this call, so a later FreeNeuron on one of them
        // is ignored.
        m_NeuronList.Clear();
    }

    public Neuron CreateNeuron(string id, float weight, float rev)
    {
        if(m_neuronQueue.Count <= 0)
        {
            // With the default limit of 50 used up, the next neuron gets idx 51.
            m_nIDMaxCount++;
            m_neuronQueue.Enqueue(new Neuron(m_nIDMaxCount));
        }

        Neuron neuron = m_neuronQueue.Dequeue();
        m_NeuronList.Add(neuron.idx, neuron);

        neuron.SetNeuron(id, weight, rev);

        return neuron;
    }

    public void FreeNeuron(Neuron neuron)
    {
        Neuron current;
        // A neuron is freed only if this exact instance is registered, so a second free or an
        // unrelated neuron with the same idx leaves the queue untouched.
        if(m_NeuronList.TryGetValue(neuron.idx, out current) && ReferenceEquals(current, neuron))
        {
            m_NeuronList.Remove(neuron.idx);
            m_neuronQueue.Enqueue(neuron);
        }
    }
}
