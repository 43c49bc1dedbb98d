/*
 * Scratch accumulator for the buffs on a unit: one flag per BeBufferStatus and one BeBufferProp
 * per BeBufferPropType, with array sizes taken from each enum's MAX member. Every prop starts as
 * (0, 100), and Reset restores all slots to these starting values in place so the arrays are
 * reused.
 */
namespace Logic
{
    //作为临时数据载体，实现BUFF数据统计相关类声明
    public class BeBufferEffect
    {
		/// <summary>
		///存储各个BUFF状态
		/// </summary>
		public bool[] BufferStatus = new bool[(int)BeBufferStatus.BBS_MAX_STATUS];
		public BeBufferProp[] BufferProps = new BeBufferProp[(int)BeBufferPropType.BBA_MAX_PROPTYPE];//个数根据字段BeBufferPropType变化而变化

        public BeBufferEffect()
        {
            for (int i = 0; i < BufferProps.Length; i++)
                BufferProps[i] = new BeBufferProp(0,100);
        }
        //数据归零相关
        public void Reset()
        {
            //将bool状态置零
            for (int i = 0; i < BufferStatus.Length; i++)
            {
                BufferStatus[i] = false;
            }
            //将Buff效果值置零
            for (int i = 0; i < BufferProps.Length; i++)
            {
                BufferProps[i].Reset(0,100);
            }
        }
       
    }
}
