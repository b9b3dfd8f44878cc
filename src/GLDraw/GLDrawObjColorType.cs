namespace GLDraw
{
	/// <summary>
	/// Values are set explicitly, so stored or serialized numbers keep their meaning when members
	/// are reordered.
	/// </summary>
	public enum GLDrawObjColorType
	{
		/// <summary>
		/// The *_change members are the animated colours; the others are fixed tints.
		/// </summary>
		e_color_white_change = 0,   // 白色变色
		e_color_red_change = 1,     // 红色变色
		e_color_green_change = 2,     // 绿色变色
		e_color_blue_change = 3,      // 蓝色变色
		/// <summary>
		/// The trailing number is the alpha on a 0 to 255 scale, so black20 is about 8% opaque and
		/// black255 is fully opaque.
		/// </summary>
		e_color_black20 = 4,      // 半透明黑色 20
		e_color_black50 = 5,      // 半透明黑色 50
		e_color_black100 = 6,     // 半透明黑色 100
		e_color_black200 = 7,     // 半透明黑色 200
		e_color_black255 = 8,     // 半透明黑色 255
		e_color_white20  = 9,     // 半透明白色 20
		e_color_white50  = 10,     // 半透明白色 50
		e_color_white100 = 11,     // 半透明白色 100
		e_color_white150 = 12,     // 半透明白色 150
		e_color_white200 = 13,     // 半透明白色 200
		e_color_white255 = 14,     // 半透明白色 255

		// 黄色
		e_color_yellow20  = 15,     // 半透明黄色 20
		e_color_yellow100 = 16,     // 半透明黄色 100
		e_color_yellow200 = 17,     // 半透明黄色 200
		e_color_yellow255 = 18,     // 半透明黄色 255

		// 红色
		e_color_red20  = 19,     // 半透明红色 20
		e_color_red100 = 20,     // 半透明红色 100
		e_color_red200 = 21,     // 半透明红色 200
		e_color_red255 = 22,     // 半透明红色 255

		// 绿色
		e_color_green20  = 23,     // 半透明绿色 20
		e_color_green100 = 24,     // 半透明绿色 100
		e_color_green200 = 25,     // 半透明绿色 200
		e_color_green255 = 26,     // 半透明绿色 255

		// 蓝色
		e_color_blue20  = 27,     // 半透明蓝色 20
		e_color_blue100 = 28,     // 半透明蓝色 100
		e_color_blue200 = 29,     // 半透明蓝色 200
		e_color_blue255 = 30,     // 半透明蓝色 255

		/// <summary>
		/// The name encodes R_G_B_A on a 0 to 255 scale, so 255_128_64_100 is an orange at about
		/// 39% opacity.
		/// </summary>
		e_color_255_128_64_20 = 31,
		e_color_255_128_64_50 = 32,
		e_color_255_128_64_100 = 33,
		e_color_255_128_64_200 = 34,
		e_color_255_128_64_255 = 35,

		e_color_153_153_153_255 = 36,
		/// <summary>
		/// The name reads 11_11_11 at alpha 100, a near-black at about 39% opacity.
		/// </summary>
		e_color_11_11_11_100 = 37, // 半透明黑色 100
		e_color_255_222_0_255 = 38,

		/// <summary>
		/// Uses the orange encoded in 31 to 35 as its animated variant; new colours should continue
		/// from 40.
		/// </summary>
		e_color_white_255_128_64_change = 39,   // 白色变色

	}
}
