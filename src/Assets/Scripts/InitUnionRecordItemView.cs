/*
 * Fills one union battle record row from a type string, opponent name, result flag and gold
 * amount.
 */
using UnityEngine;

public class InitUnionRecordItemView : MonoBehaviour {

	public UILabel recoredType;
	public UILabel unionName;
	public UILabel result;
	public UILabel getGoldCount;
	public UILabel getOrLost;
	void Start () {
	
	}

    public void Init(string _type,string _name,int _result,int _gold)
    {
        // Type "1" shows as defence (防守) with a loss caption; any other value shows as challenge
        // (踢馆) with a gain caption.
        if (_type == "1")
        {
            recoredType.text = "防守";
            getOrLost.text = "损失 : ";
        }
        else
        {
            recoredType.text = "踢馆";
            getOrLost.text = "收益 : ";
        }
        unionName.text = _name;

        // Zero shows defeat (失败) and any other value shows victory (胜利).
        if (_result == 0)
        {
            result.text = "[009400]失败[-]";
        }
        else
        {
            result.text = "[009400]胜利[-]";
        }

        // A gold amount of zero shows "--" instead of a number.
        if (_gold == 0)
        {
            getGoldCount.text = "--";
        }
        else
        {
            getGoldCount.text = _gold.ToString();
        }
    }
	void Update () {
	
	}
}
