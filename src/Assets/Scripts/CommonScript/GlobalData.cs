/*
 * Holds static references shared across the process, including a non-generic queue of responses
 * and several game components.
 */
using System.Collections;
using System.Collections.Generic;

public class GlobalData
{
    public static Queue ListRespone = new Queue();
    public static NewGameModel newGame;
    public static MatchManager matchManager;
    public static EventCellCompoment EventCell;
    public static TopCellComponent TopCell;  
}
