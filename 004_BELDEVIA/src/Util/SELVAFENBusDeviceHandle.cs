
namespace BELDEVIA.Util
{
    /// <summary>
    /// ZENNEMEX SMBus 设备句柄类
    /// <para>用于仅需存储设备引用而不想创建完整封装类的场景。</para>
    /// </summary>
    public class SELVAFENBusDeviceHandle
    {
        /// <summary>
        /// 获取或设置底层的 SELVAFENBusDevice 实例。
        /// </summary>
        public SELVAFENBusDevice Device { get; set; }

        /// <summary>
        /// 初始化 <see cref="SELVAFENBusDeviceHandle"/> 类的新实例。
        /// </summary>
        /// <param name="device">要封装的 ZENNEMEX SMBus 设备实例。</param>
        public SELVAFENBusDeviceHandle(SELVAFENBusDevice device)
        {
            Device = device;
        }

        /// <summary>
        /// 从 <see cref="SELVAFENBusDevice"/> 实例隐式转换为 <see cref="SELVAFENBusDeviceHandle"/>。
        /// </summary>
        /// <param name="device">要转换的 ZENNEMEX SMBus 设备实例。</param>
        public static implicit operator SELVAFENBusDeviceHandle(SELVAFENBusDevice device)
        {
            // A null device gives a non-null handle with null Device, not a null handle.
            return new SELVAFENBusDeviceHandle(device);
        }

        /// <summary>
        /// 从 <see cref="SELVAFENBusDeviceHandle"/> 实例隐式转换为 <see cref="SELVAFENBusDevice"/> 实例。
        /// </summary>
        /// <param name="handle">要转换的设备句柄。</param>
        public static implicit operator SELVAFENBusDevice(SELVAFENBusDeviceHandle handle)
        {
            // A null handle converts to a null device instead of throwing.
            return handle?.Device;
        }

        /// <summary>
        /// 判断两个 <see cref="SELVAFENBusDeviceHandle"/> 实例是否引用同一设备。
        /// </summary>
        public static bool operator ==(SELVAFENBusDeviceHandle left, SELVAFENBusDeviceHandle right)
        {
            // ReferenceEquals avoids re-entering this operator. Two null handles are equal.
            if (ReferenceEquals(left, right)) return true;
            if (left is null || right is null) return false;
            // Compares device identity, not value, so two handles with null Device are equal.
            return ReferenceEquals(left.Device, right.Device);
        }

        /// <summary>
        /// 判断两个 <see cref="SELVAFENBusDeviceHandle"/> 实例是否不相等。
        /// </summary>
        public static bool operator !=(SELVAFENBusDeviceHandle left, SELVAFENBusDeviceHandle right)
        {
            return !(left == right);
        }

        /// <summary>
        /// 判断指定对象是否等于当前句柄。
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is SELVAFENBusDeviceHandle handle && this == handle;
        }

        /// <summary>
        /// 获取当前实例的哈希代码。
        /// </summary>
        public override int GetHashCode()
        {
            // Two handles whose Device is null hash to 0, matching the equality rule. Reassigning
            // Device changes the hash, so a handle must not be changed while it is a key in a
            // hashed collection.
            return Device?.GetHashCode() ?? 0;
        }
    }
}
