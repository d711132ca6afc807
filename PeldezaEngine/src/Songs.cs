public enum Songs
{
    AMP_Lobby = 0,

    _1 = 1, //Battle Theme (Your Win)
    _2 = 2, //Shame on Dark Shift
    _3 = 3, //Simple Battle
    _4 = 4, //Change of tone
    _5 = 5, //Cool
    _6 = 6, //Dark Mining Theme
    MaxSongs = 7
};
