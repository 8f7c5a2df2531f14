using System;

namespace GallaDor.Flash.Common
{
    /// <summary>
    /// 后处理接口异常
    /// </summary>
    public sealed class JYDriverException : ApplicationException
    {
        /// <summary>
        /// 错误代码
        /// </summary>
        public Int32 ErrorCode;

        /// <summary>
        /// 公共异常名
        /// </summary>
        public JYDriverExceptionPublic ExceptionName;

        
        /// <summary>
        /// 后续异常信息
        /// </summary>
        public JYDriverException FollowingException
        {
            // No constructor sets this. Callers assign it after construction, and it stays null
            // when there is no follow-on error.
            get;
            set;
        }

        /// <summary>
        /// 依据错误代码，构造异常类
        /// </summary>
        /// <param name="errorCode">驱动程序错误代码</param>
        public JYDriverException(Int32 errorCode)
            : base("Driver internal error, ErrorCode=" + errorCode.ToString())
        {
            this.ErrorCode = errorCode;
        }
        /// <summary>
        /// 依据公共异常码，构造异常类
        /// </summary>
        /// <param name="exceptionCode">公共异常码</param>
        public JYDriverException(JYDriverExceptionPublic exceptionCode)
            : this(exceptionCode, "Driver exception, ExceptionName="+ Enum.GetName(typeof(JYDriverExceptionPublic), exceptionCode))
        {
        }
        /// <summary>
        /// 依据错误代码及消息，构造异常类，对还没有公共异常码的错误进行消息提示
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="exceptionCode">错误代码</param>
        /// <remarks>暂时新代码都统一使用这个构造函数</remarks>
        public JYDriverException(String msg, JYDriverExceptionPublic exceptionCode)
            : this(exceptionCode, msg)
        {
        }
        /// <summary>
        /// 依据公共异常码及格式化消息，构造异常类
        /// </summary>
        /// <param name="exceptionCode">公共异常码</param>
        /// <param name="msg">消息格式化字符串</param>
        /// <param name="args">消息参数</param>
        public JYDriverException(JYDriverExceptionPublic exceptionCode, String msg, params object[] args)
            : this((Int32)exceptionCode, msg, args)
        {
            // Set only by the public-code constructors; ErrorCode then holds the enum's numeric
            // value. The Int32-only constructors leave ExceptionName at its default.
            this.ExceptionName = exceptionCode;
        }

        /// <summary>
        /// 依据错误代码及格式化消息，构造异常类
        /// </summary>
        /// <param name="errorCode">驱动程序错误代码</param>
        /// <param name="msg">消息格式化字符串</param>
        /// <param name="args">消息参数</param>
        public JYDriverException(Int32 errorCode, String msg, params object[] args)
            : this(String.Format(msg, args), null)
        {
            // Every message-and-code constructor lands here, so msg is always run through
            // String.Format even with no args; literal braces must be doubled as {{ and }}.
            // ErrorCode is assigned after the chained call, and the inner exception is always null
            // on this path.
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// 依据消息和内嵌异常构造异常类
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="innerException">内嵌异常</param>
        public JYDriverException(String msg, Exception innerException)
            : base(msg, innerException)
        {
        }
    }
}
