 /// <summary>
 /// Collects the app, leaderboard, purchase item and sharing identifiers as compile-time constants.
 /// </summary>
 public static class PlatformConstants
    {

        public const string app_id = "com.example.game.color.tower.jump";
        public const string leaderboard_id_stage = "YOUR_LEADERBOARD_ID_STAGE";
        public const string leaderboard_id_bestscore = "YOUR_LEADERBOARD_ID_BESTSCORE";
        public const string item_id_removeads = "YOUR_REMOVEADS_PRODUCT_ID";
       

        public const string share_thumbimg = "share_thumbimg.jpg";
        /// <summary>
        /// Built at compile time by appending app_id, so changing app_id also changes this value.
        /// </summary>
        public const string share_url = "market://details?id=" + app_id;
        public const string my_web_view_url = "http://wwww.baidu.com";

    
    }
