namespace ZalreRen
{
    public enum EffectPlayPosition
    {
        /// <summary>
        /// Implicit values 0–2, so an unset field holds Front.
        /// </summary>
        Front,   //前方 
        Middle,  //中间
        Back   //后方
    }
}
