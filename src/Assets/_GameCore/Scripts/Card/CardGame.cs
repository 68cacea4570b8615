/*
 * Shared table logic for card games: it seats the match's players into the Players slots, finds
 * the local player's seat, and then picks a UI phase from isPlaying and the local observe flag.
 * Subclasses fill in the virtual phase hooks, such as FirstDrawCard, BeforeStart, GameStart,
 * Watching and MyTurn. The helpers here sort the seats by whether their User object is active and
 * whether they are observing. Awake has to run before SetupUIStart or ResetUI, because both use
 * cardFull.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public abstract class CardGame : CardBaseGame
{
    [SerializeField]
    protected GameObject Canvas;
    [SerializeField]
    protected GameObject CardsFull;
    /// <summary>
    /// Cached in Awake from CardsFull, and emptied on every ResetUI.
    /// </summary>
    protected CardFull cardFull;

    [SerializeField]
    protected GameObject[] Players;
    /// <summary>
    /// Set in SetupUIStart to the seat whose Id matches the local user's Uid. It stays unset if no
    /// seat matches.
    /// </summary>
    protected GameObject MyPlayer;
    protected CardPlayer MyCardPlayer;

    [SerializeField]
    protected Button BtnStart;
    [SerializeField]
    protected Button BtnReady;

    protected virtual void Awake()
    {
        cardFull = CardsFull.GetComponent<CardFull>();
    }

    protected override void Start()
    {
        base.Start();
    }

    //MARK: Setup UI

    protected override void SetupMusic()
    {
    }

    /// <summary>
    /// Seats are filled by index, so match player i goes to Players[i], and players beyond the
    /// number of seats get no seat. With 5 match players and 4 seats, the fifth player is skipped.
    /// </summary>
    protected override void SetupUIStart()
    {
        //Set player in top
        int playerInGameLength = Players.Length;
        int playerLength = _MatchManager.ListPlayer.Count;
        for (int i = 0; i < playerLength; i++)
        {
            if (i < playerInGameLength)
            {
                var player = Players[i];

                var playerScript = player.GetComponent<CardPlayer>();
                playerScript.InGame(_MatchManager.ListPlayer[i]);

                if (playerScript.Id == BaseGameController.myPlayer.Uid)
                {
                    MyPlayer = player;
                    MyCardPlayer = playerScript;
                }
            }
        }

        // Runs after seating, so it resets whichever seats now count as in game.
        ResetUI();

        // When the match is already running, cards are placed at once. An observer gets only the
        // watching state, while a seated player gets the game buttons and their turn state.
        if (isPlaying == true)
        {
            FirstDrawCard();

            if (MyCardPlayer.IsObserve == true)
            {
                Watching();
            }
            else
            {
                GameStart();
                MyTurn(currentTurnId == MyCardPlayer.Id);
            }
        }
        else
        {
            BeforeStart();
        }
    }

    protected virtual void ResetUI()
    {
        cardFull.destroyAllCards();

        var playersPlaying = GetPlayersInGame();
        foreach (var p in playersPlaying)
        {
            var player = p.GetComponent<CardPlayer>();
            player.ResetUI();
        }
    }

    //MARK: Game phrase

    protected virtual void FirstDrawCard()
    {

    }
    protected virtual void BeforeStart()
    {
        // The crown marks the table owner, as KICK_OUT and MATCH_CANCEL set it. Only the owner
        // sees Start, and everyone else sees Ready.
        BtnReady.gameObject.SetActive(!MyCardPlayer.ImgCrown.activeSelf);
        BtnStart.gameObject.SetActive(MyCardPlayer.ImgCrown.activeSelf);
    }
    protected virtual void GameStart()
    {
        BtnReady.gameObject.SetActive(false);
        BtnStart.gameObject.SetActive(false);
    }
    protected virtual void Watching()
    {
        BtnReady.gameObject.SetActive(false);
        BtnStart.gameObject.SetActive(false);
    }

    //MARK: My turn

    protected virtual void MyTurn(bool isMyTurn)
    {

    }

    //MARK: Game UI events

    protected virtual void BtnAddListener()
    {

    }

    //MARK: Helper

    protected List<GameObject> GetPlayersInGame()
    {
        // A seat counts as in game while its User object is active, and observers are included.
        List<GameObject> playersInGame = new List<GameObject>();

        foreach (var player in Players)
        {
            if (player.GetComponent<CardPlayer>().User.activeSelf == true)
            {
                playersInGame.Add(player);
            }
        }
        return playersInGame;
    }

    /// <summary>
    /// Keeps the order of Players. GetTransformsDrawCards uses the same filter, so indexes into the
    /// two lists refer to the same seat.
    /// </summary>
    protected List<GameObject> GetPlayersPlaying()
    {
        List<GameObject> playersPlaying = new List<GameObject>();

        foreach (var player in Players)
        {
            var p = player.GetComponent<CardPlayer>();
            if (p.User.activeSelf == true && p.IsObserve == false)
            {
                playersPlaying.Add(player);
            }
        }
        return playersPlaying;
    }

    /// <summary>
    /// Returns 0 when the id is not found, so an unknown id starts from the first playing seat
    /// instead of failing.
    /// </summary>
    protected int GetIndexOfPlayer(List<GameObject> playersPlaying, int playerId)
    {
        for (int i = 0; i < playersPlaying.Count; i++)
        {
            if (playersPlaying[i].GetComponent<CardPlayer>().Id == playerId)
            {
                return i;
            }
        }
        return 0;
    }

    protected List<Transform> GetTransformsDrawCards()
    {
        List<Transform> cardsDraw = new List<Transform>();

        foreach (var player in Players)
        {
            var p = player.GetComponent<CardPlayer>();
            if (p.User.activeSelf == true && p.IsObserve == false)
            {
                cardsDraw.Add(p.CardsDraw.transform);
            }
        }
        return cardsDraw;
    }

    protected List<GameObject> GetPlayersObserve()
    {
        List<GameObject> playersObserve = new List<GameObject>();

        foreach (var player in Players)
        {
            var p = player.GetComponent<CardPlayer>();
            if (p.User.activeSelf == true && p.IsObserve == true)
            {
                playersObserve.Add(player);
            }
        }
        return playersObserve;
    }

    /// <summary>
    /// Sets the flag on every seat, empty seats included.
    /// </summary>
    protected void SetPlayersObserve(bool isObserve)
    {
        foreach (var player in Players)
        {
            var p = player.GetComponent<CardPlayer>();
            p.IsObserve = isObserve;
        }
    }

    /// <summary>
    /// Returns the first seat whose User is inactive, or null when all seats are taken.
    /// </summary>
    protected GameObject GetPlayerOutGame()
    {
        foreach (var player in Players)
        {
            if (player.GetComponent<CardPlayer>().User.activeSelf == false)
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches all seats, empty ones included, and returns null when no Id matches.
    /// </summary>
    protected GameObject GetPlayerById(int id)
    {
        foreach (var player in Players)
        {
            if (player.GetComponent<CardPlayer>().Id == id)
            {
                return player;
            }
        }
        return null;
    }

    /// <param name="isStart">Nếu true sẽ bắt đầu đếm giờ</param>
    /// <param name="duration">Thời gian đếm giờ (gây) từ lúc bắt đầu</param>
    protected void SetCountingDownForPlayerId(int id, bool isStart, float duration)
    {
        var p = GetPlayerById(id);
        // An unknown id is ignored, and no countdown starts.
        if (p == null)
        {
            return;
        }
        var player = p.GetComponent<CardPlayer>();
        player.CountingDown(isStart, duration);
    }
}
