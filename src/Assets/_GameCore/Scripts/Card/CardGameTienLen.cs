/*
 * A card table with open and closed piles and four game buttons, built on CardGame. Network
 * handlers parse each server response, store shared state such as currentTurnId and cardData, and
 * then queue the UI work onto Unity's main thread. Each Action method has two modes: true applies
 * a confirmed event to the table, and false sends the local player's request. Dealing runs as a
 * chain of coroutines on cardFull, and each playing seat's layout then receives its cards, with
 * sprites only for the local player. Played cards gather in layoutOpen and move to layoutClose
 * when a new round starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CardGameTienLen : CardGame
{
    [SerializeField]
    private GameObject cardsOpen;
    [SerializeField]
    private GameObject cardsClose;

    private CardLayout layoutOpen; //Bài đánh ra
    private CardLayout layoutClose; //Bài của đối thủ

    [SerializeField]
    private Button btnBoChon;
    [SerializeField]
    private Button btnBoluot;
    [SerializeField]
    private Button btnXepBai;
    [SerializeField]
    private Button btnDanh;

    /// <summary>
    /// base.Awake caches cardFull first. The two layouts are cached here for ResetUI and for moving
    /// cards.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        layoutOpen = cardsOpen.GetComponent<CardLayout>();
        layoutClose = cardsClose.GetComponent<CardLayout>();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// The base clears the dealt cards and the seat UI. The open and closed piles are emptied as
    /// well, and the game buttons stay hidden until GameStart shows them.
    /// </summary>
    protected override void ResetUI()
    {
        base.ResetUI();

        layoutOpen.DestroyAllCards();
        layoutClose.DestroyAllCards();

        ShowButton(false);
    }

    /// <summary>
    /// Used when SetupUIStart finds the match already running. It starts a 20-second countdown for
    /// the player stored in currentTurnId.
    /// </summary>
    protected override void FirstDrawCard()
    {
        FastDrawCard();
        SetCountingDownForPlayerId(currentTurnId, true, 20);
    }

    protected override void BeforeStart()
    {
        base.BeforeStart();
    }

    protected override void GameStart()
    {
        base.GameStart();

        ShowButton(true);
    }

    protected override void Watching()
    {
        base.Watching();
    }

    /// <summary>
    /// Only pass and play follow the turn. Sort and deselect stay usable whenever they are shown.
    /// </summary>
    protected override void MyTurn(bool isMyTurn)
    {
        base.MyTurn(isMyTurn);

        btnBoluot.interactable = isMyTurn;
        btnDanh.interactable = isMyTurn;
    }

    #region UI
    /// <summary>
    /// Shows or hides all four game buttons together. Whether they can be pressed is left to
    /// MyTurn.
    /// </summary>
    protected void ShowButton(bool isShow)
    {
        btnBoChon.gameObject.SetActive(isShow);
        btnBoluot.gameObject.SetActive(isShow);
        btnXepBai.gameObject.SetActive(isShow);
        btnDanh.gameObject.SetActive(isShow);
    }

    protected override void BtnAddListener()
    {
        base.BtnAddListener();

        BtnReady.onClick.AddListener(() =>
        {
        });

        BtnStart.onClick.AddListener(() =>
        {
        });

        btnDanh.onClick.AddListener(() =>
        {
        });

        btnBoluot.onClick.AddListener(() =>
        {
        });
    }
    #endregion

    #region Action
    /// <summary>
    /// With true, the player in currentTurnId is marked ready. MATCH_READY stores the ready
    /// player's uid there before calling this, so here it names who got ready, not whose turn it
    /// is. If that is the local player, their Ready button is disabled.
    /// </summary>
    public void ActionReady(bool isAction)
    {
        if (isAction == true)
        {
            var playerCurrent = GetPlayerById(currentTurnId);
            if (playerCurrent == null)
            {
                return;
            }
            var player = playerCurrent.GetComponent<CardPlayer>();
            player.ImgReady.SetActive(true);
            if (player.Id == MyCardPlayer.Id)
            {
                BtnReady.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            SendReady();
        }
    }

    /// <summary>
    /// isPlaying is set before GameStart and MyTurn, so they run with the match marked as playing.
    /// DrawCard runs last, after the buttons are set.
    /// </summary>
    public void ActionStart(bool isAction)
    {
        if (isAction == true)
        {
            isPlaying = true;

            GameStart();

            MyTurn(currentTurnId == MyCardPlayer.Id);

            DrawCard();
        }
        else
        {
            SendStart();
        }
    }

    /// <summary>
    /// With true, the cards in cardData are played by the player in currentTurnId, and that
    /// player's countdown stops. The local player's layout receives the card ids. An opponent's
    /// layout receives sprites built from those ids, together with a true flag.
    /// </summary>
    public void ActionDanh(bool isAction)
    {
        if (isAction == true)
        {
            var currentPlayer = GetPlayerById(currentTurnId);
            if (currentPlayer == null)
            {
                return;
            }

            var player = currentPlayer.GetComponent<CardPlayer>();
            player.CountingDown(false, 20);

            var newCards = getSpriteId(cardData);
            if (currentTurnId == MyCardPlayer.Id)
            {
                // Pass and play are disabled before the cards move, so the local player cannot act
                // again this turn.
                MyTurn(false);
                player.cardLayout.SendCard(layoutOpen, newCards);
            }
            else
            {
                player.cardLayout.SendCard(layoutOpen, CardLayout.GetSprites(newCards), true);
            } 
        }
        else
        {
            // With false, nothing is sent when no card is selected. Otherwise the selected ids are
            // packed by getCardData and sent with the flag false.
            var cardsSelect = MyCardPlayer.cardLayout.GetCardsSelected();
            if (cardsSelect == null || cardsSelect.Count == 0)
            {
                return;
            }
            var sendCards = MyCardPlayer.cardLayout.GetCardsSelectedId(cardsSelect);

            SendCard(getCardData(sendCards), false);
        }


    }

    /// <summary>
    /// A pass is sent as empty card data with the flag true, the counterpart of ActionDanh's false.
    /// When the pass is confirmed, the local player's buttons are disabled if it was their turn,
    /// and the countdown stops.
    /// </summary>
    public void ActionBoLuot(bool isAction)
    {
        if (isAction == true)
        {
            if (currentTurnId == MyCardPlayer.Id)
            {
                MyTurn(false);
            }
            SetCountingDownForPlayerId(currentTurnId, false, 20);
        }
        else
        {
            SendCard(string.Empty, true);
        }
    }

    public void ActionNewRound(bool isAction)
    {
        if (isAction == true)
        {
            // Moves everything played into layoutOpen over to layoutClose.
            layoutOpen.SendCard(layoutClose, false);
        }
        else
        {
          
        }
    }

    #endregion

    //MARK: Draw card

    protected void FastDrawCard()
    {
    }


    /// <summary>
    /// Nested coroutines make each stage start only after the previous one finishes. The hand moves
    /// in, 52 cards are added, 13 cards per playing seat are dealt starting from the seat holding
    /// currentTurnId, and then the hand moves back out. With 3 playing seats, cardLength is 39.
    /// </summary>
    protected void DrawCard()
    {
        List<GameObject> playersPlaying = GetPlayersPlaying();
        List<Transform> cardsDraw = GetTransformsDrawCards();
        // playersPlaying and cardsDraw come from the same filter and order, so indexStart points
        // at the matching draw target.
        int indexStart = GetIndexOfPlayer(playersPlaying, currentTurnId);
        int cardLength = playersPlaying.Count * 13;

        StartCoroutine(cardFull.moveHand(true, () =>
        {
            StartCoroutine(cardFull.addCards(52, () =>
            {
                StartCoroutine(cardFull.drawCardsFor(cardsDraw, indexStart, cardLength, () =>
                {
                    StartCoroutine(cardFull.moveHand(false, null));
                    foreach (var p in playersPlaying)
                    {
                        var player = p.GetComponent<CardPlayer>();
                        // Only the local seat decodes cardData into sprites and ids. Other seats
                        // get their drawn cards with null sprites and ids. Each seat's dealt cards
                        // are removed from the draw area after they are handed to the layout.
                        if (player.Id == BaseGameController.myPlayer.Uid)
                        {
                            var newCards = getSpriteId(cardData);
                            var sprites = CardLayout.GetSprites(newCards);
                            player.cardLayout.DrawMoreCard(player.GetCardsDraw(), sprites, newCards);
                            player.destroyCardsDraw();
                        }
                        else
                        {
                            player.cardLayout.DrawMoreCard(player.GetCardsDraw(), null, null);
                            player.destroyCardsDraw();
                        }
                    }
                }));
            }));
        }));
    }

    #region Network

    /// <summary>
    /// The response is parsed on the calling thread. Seat changes are queued to the main thread,
    /// because Unity objects may only be touched there.
    /// </summary>
    protected override void MATCH_JOINED(IDictionary response)
    {
        UserModel _playerJoined = new UserModel();
        _playerJoined.PasterDataJoined(response);

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // A player who is already seated is not placed twice. Otherwise they take the first
            // free seat.
            if (GetPlayerById(_playerJoined.Uid) != null)
            {
                return;
            }
            var playerOutGame = GetPlayerOutGame();
            var script = playerOutGame.GetComponent<CardPlayer>();
            script.InGame(_playerJoined);
        });
    }

    /// <summary>
    /// uid names the affected player. A positive z moves table ownership to z, while a missing or
    /// zero z means uid is kicked from the table.
    /// </summary>
    protected override void KICK_OUT(IDictionary response)
    {
        string textTemp = "chủ bàn";

        int id = int.Parse((response["uid"]).ToString());
        int newOwnerId = 0;
        if (response["z"] != null)
        {
            newOwnerId = int.Parse((response["z"]).ToString());
        }

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (newOwnerId > 0)
            {
                var newOwner = GetPlayerById(newOwnerId);
                var outOwner = GetPlayerById(id);
                if (newOwner == null || outOwner == null)
                {
                    return;
                }
                var newOwnerScript = newOwner.GetComponent<CardPlayer>();
                var outOwnerScript = outOwner.GetComponent<CardPlayer>();

                // The old owner loses the crown and ready marks. If that was the local player and
                // no match is running, BeforeStart swaps Start for Ready.
                outOwnerScript.ImgCrown.SetActive(false);
                outOwnerScript.ImgReady.SetActive(false);

                if (outOwnerScript.Id == MyCardPlayer.Id)
                {
                    showNotificationmsg("Bạn đã mất quyền " + textTemp + " vì không bắt đầu trận đấu.");
                    if (isPlaying == false)
                    {
                        BeforeStart();
                    }
                }

                // The local player's crown is set before BeforeStart, so the Start button appears.
                // For any other new owner, a table message is shown only when z differs from the
                // stored currentOwnerId.
                if (newOwnerScript.Id == MyCardPlayer.Id && MyCardPlayer.ImgCrown.activeSelf == false)
                {
                    showNotificationmsg("Bạn trở thành " + textTemp + " mới.");
                    newOwnerScript.ImgCrown.SetActive(true);
                    if (isPlaying == false)
                    {
                        BeforeStart();
                    }
                }
                else if (newOwnerScript.Id != currentOwnerId)
                {
                    ShowNotificatonOnGame("Người chơi " + newOwnerScript.UserName + " đã trở thành " + textTemp + ".");
                }

                // The new owner ends with the crown and ready marks shown, and currentOwnerId is
                // updated for the next comparison.
                newOwnerScript.ImgCrown.SetActive(true);
                newOwnerScript.ImgReady.SetActive(true);
                currentOwnerId = newOwnerScript.Id;
            }
            else
            {
                var user = GetPlayerById(id);
                if (user == null)
                {
                    return;
                }
                var script = user.GetComponent<CardPlayer>();
                // If the kicked player is local, the kickOut flag is set on appConfig and the game
                // returns to RoomScene. Anyone else is removed from their seat.
                if (script.Id == MyCardPlayer.Id)
                {
                    BaseGameController.appConfig.kickOut = true;
                    SceneManager.LoadScene("RoomScene");
                }
                else
                {
                    ShowNotificatonOnGame("Người chơi " + script.UserName + " bị kick ra khỏi bàn.");
                    script.OutGame();
                }
            }
        });
    }

    /// <summary>
    /// uid is the player leaving. If that is the local player, their money is read from key 30 when
    /// it is present, or from key 8 otherwise, and the game returns to RoomScene. Otherwise their
    /// seat is cleared, and a positive z hands over ownership with the same crown and message rules
    /// as KICK_OUT.
    /// </summary>
    protected override void MATCH_CANCEL(IDictionary response)
    {
        string textTemp = "chủ bàn";

        int id = int.Parse((response["uid"]).ToString());
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            if (id == MyCardPlayer.Id)
            {
                if (response["30"] != null)
                {
                    BaseGameController.myPlayer.Money = long.Parse((response["30"]).ToString());
                }
                else
                {
                    BaseGameController.myPlayer.Money = long.Parse((response["8"]).ToString());
                }
                SceneManager.LoadScene("RoomScene");
            }
            else
            {
                var player = GetPlayerById(id);
                player.GetComponent<CardPlayer>().OutGame();
                int newOwnerId = int.Parse((response["z"]).ToString());
                if (newOwnerId > 0)
                {
                    var newOwner = GetPlayerById(newOwnerId);
                    if (newOwner == null)
                    {
                        return;
                    }

                    var script = newOwner.GetComponent<CardPlayer>();
                    if (script.Id == MyCardPlayer.Id && MyCardPlayer.ImgCrown.activeSelf == false)
                    {
                        showNotificationmsg("Bạn trở thành " + textTemp + " mới.");
                        MyCardPlayer.ImgCrown.SetActive(true);
                        if (isPlaying == false)
                        {
                            BeforeStart();
                        }
                    }
                    else if (script.Id != currentOwnerId)
                    {
                        ShowNotificatonOnGame("Người chơi " + script.UserName + " đã trở thành " + textTemp + ".");
                    }

                    script.ImgCrown.SetActive(true);
                    script.ImgReady.SetActive(true);
                    currentOwnerId = script.Id;
                }
            }

        });
    }

    protected override void MATCH_READY(IDictionary response)
    {
        // Set before the enqueue, so ActionReady reads this uid when it runs on the main thread.
        currentTurnId = int.Parse((response["uid"]).ToString());

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
           ActionReady(true);
        });
    }

    /// <summary>
    /// Stores the match number, the first player as currentTurnId and the encoded cards in
    /// cardData. The deal itself runs later on the main thread.
    /// </summary>
    protected override void GET_POKER(IDictionary response)
    {
        int user = int.Parse((response["uid"]).ToString());
        IList order = (IList)response["order"];
        _MatchManager.MatchNumb = int.Parse((response["matchNum"]).ToString());
        currentTurnId = int.Parse((response["begin_uid"]).ToString());

        cardData = (response["11"]).ToString();

        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            StartCoroutine(get_poker());
        });
    }

    /// <summary>
    /// Observe flags are cleared first, because DrawCard deals only to seats that are not
    /// observing. The first player's 20-second countdown starts 3 seconds after dealing begins.
    /// </summary>
    IEnumerator get_poker()
    {
        SetPlayersObserve(false);
        ActionStart(true);
        yield return new WaitForSeconds(3f);
        SetCountingDownForPlayerId(currentTurnId, true, 20);

    }

    protected override void MATCH_TURN(IDictionary response)
    {

    }

    protected override void MATCH_END(IDictionary response)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {

        });
    }

    #endregion
}
