/*
 * Runs a lucky wheel whose remaining spin count comes from the server: Start requests it and a
 * type-65 response stores it. startSpin picks one of six outcomes, turns the wheel and decrements
 * the count locally while lockAction blocks further spins. FinishWheel unlocks, converts the
 * chosen outcome into a prize value and requests that prize from the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LuckySpinController : BaseGameController
{

    [SerializeField] public TextMesh txtNumbSpin = null;

    [SerializeField] public GameObject price1 = null;

    [SerializeField] public GameObject price2 = null;

    [SerializeField] public GameObject price3 = null;

    [SerializeField] public GameObject price4 = null;

    [SerializeField] public GameObject Spin = null;

    /// <summary>
    /// Set by startSpin and cleared by FinishWheel or by any response with result code 0.
    /// </summary>
    bool lockAction;

    int spinRemain;
    /// <summary>
    /// Index 0 to 5 chosen in startSpin and read by FinishWheel to pick the prize.
    /// </summary>
    int spinWheel;
    protected override void Start()
    {
        base.Start();
        txtNumbSpin.text = spinRemain.ToString();
        showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetNumberSpin());
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Maps the outcome index to a prize: 0→50, 1→100, 2→200, 3→300, 4→500, 5→1000. Any other index
    /// keeps the default of 50.
    /// </summary>
    public void FinishWheel()
    {
        lockAction = false;
        double _prizeValue = 50;
        if (spinWheel == 0)
        {
            _prizeValue = 50;
        }
        else if (spinWheel == 1)
        {
            _prizeValue = 100;
        }
        else if (spinWheel == 2)
        {
            _prizeValue = 200;
        }
        else if (spinWheel == 3)
        {
            _prizeValue = 300;
        }
        else if (spinWheel == 4)
        {
            _prizeValue = 500;
        }
        else if (spinWheel == 5)
        {
            _prizeValue = 1000;
        }
        showProgressLoading("Đang tải dữ liệu...");
        UDPConnection.getInstance().sendRequest(RequestDataModel.GetFreeCoinSpin(_prizeValue));
    }

    public void startSpin()
    {
        if (!lockAction)
        {
            if (spinRemain <= 0)
            {
                showNotificationmsg("Bạn đã hết lượt quay.");
                return;
            }

            // Random.Range with int arguments excludes the upper bound, so the index is 0 to 5.
            // The wheel receives 60 times the index; for example, index 3 gives 180.
            spinWheel = Random.Range(0, 6);
            Spin.GetComponent<LuckySpinWheel>().startWheel(60 * (spinWheel));
            spinRemain -= 1;
            txtNumbSpin.text = spinRemain.ToString();
            lockAction = true;
        }
    }

    public override void pasterDataResponse(System.Collections.IDictionary response)
    {
        base.pasterDataResponse(response);

        if (response["9"] == null)
        {
            return;
        }

        string TypeID = response["0"].ToString();
        int resultCode = System.Convert.ToInt32(response["9"].ToString());
        if (resultCode == 0)
        {
            lockAction = false;
            return;
        }
        switch (int.Parse(TypeID))
        {

            case 66:

                break;
            case 65:
                UnityMainThreadDispatcher.Instance().Enqueue(() =>
                    {
                        // The count in key "a" is parsed as a short, so it must fit in a 16-bit
                        // integer.
                        spinRemain = short.Parse(response["a"].ToString());
                        txtNumbSpin.text = spinRemain.ToString();

                    })
                    ;
                break;
        }
    }
}
