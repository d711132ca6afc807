 
 
namespace Peldeza.Engine
{
    /// <summary>
    /// So you can argue if you want to use numbers to index.
    /// MAX is for array initialization and counters.
    /// </summary>
    public enum SmoothButton : byte
    {
        A_Button              , // XBox 360 Generic 
        B_Button              ,
        X_Button              ,
        Y_Button              ,
        Left_Bumper           ,
        Right_Bumper          ,
        Left_Trigger          ,  
        Right_Trigger         ,
 
        Left_Stick_Up         ,
        Left_Stick_Right      ,
        Left_Stick_Down       ,
        Left_Stick_Left       ,
 
        Right_Stick_Up        ,
        Right_Stick_Right     ,
        Right_Stick_Down      ,
        Right_Stick_Left      ,
 
        MAX
    }
}
