/*
 * Caches Animator parameter and state hashes, plus one shared lerp duration, so callers pass int
 * ids instead of strings. Animator.StringToHash runs once for each name when the class is first
 * initialized. The hashes fall into three groups: character actions, robot actions, and direction
 * and speed modifiers. A hash only finds its parameter or state if the string here exactly matches
 * the name set up in the Animator. Renaming one side without the other leaves the id pointing at
 * nothing.
 */
using UnityEngine;

namespace Game
{
    public static class AnimationConstants
    {
        /// <summary>
        /// Being const, this value is copied into each call site at compile time rather than read
        /// from this class at runtime.
        /// </summary>
        public const float LERP_DURATION = 0.2f;

        /// <summary>
        /// These fields are static readonly rather than const because StringToHash is a runtime
        /// call. Some fields, such as FALL_LONG, FALL_WIDE and EXECUTOR_PHASE_COMPLETE, have no
        /// _HASH suffix but hold hashes in the same way as the rest.
        /// </summary>
        public static readonly int
            WALK_HASH = Animator.StringToHash("walk"),
            FALL_STRAIGHT_WATER_HASH = Animator.StringToHash("fall_straight_water"),
            SWIM_HASH = Animator.StringToHash("swim"),
            ENTER_ICE_HASH = Animator.StringToHash("enter_ice"),
            EXIT_ICE_HASH = Animator.StringToHash("exit_ice"),
            BUMP_ICE_HASH = Animator.StringToHash("bump_ice"),
            USE_SWITCH_HASH = Animator.StringToHash("use_switch"),
            ELECTRIC_SWITCH_HASH = Animator.StringToHash("switch_is_electric"),
            VALVE_SWITCH_HASH = Animator.StringToHash("switch_is_valve"),
            SWITCH_ON_HASH = Animator.StringToHash("switch_is_on"),
            SWITCH_DOOR_OPEN_HASH = Animator.StringToHash("switch_door_open"),
            HIT_HAMMER_HASH = Animator.StringToHash("hit"),
            HIT_HAMMER_GLASS_HASH = Animator.StringToHash("hit_glass"),
            HIT_HAMMER_GLASS_WATER_HASH = Animator.StringToHash("hit_glass_water"),
            HIT_HAMMER_WATER_HASH = Animator.StringToHash("hit_water"),
            PUSH_LONG_WATER_HASH = Animator.StringToHash("push_long_water"),
            PUSH_LONG_HASH = Animator.StringToHash("push_long"),
            PUSH_WIDE_WATER_HASH = Animator.StringToHash("push_wide_water"),
            PUSH_WIDE_HASH = Animator.StringToHash("push_wide"),
            PULL_LONG_HASH = Animator.StringToHash("pull_long"),
            PULL_WIDE_HASH = Animator.StringToHash("pull_wide"),
            FALL_LONG = Animator.StringToHash("fall_long"),
            FALL_WIDE = Animator.StringToHash("fall_wide"),
            FALLING_HASH = Animator.StringToHash("falling"),
            PICKUP_FLOOR_HASH = Animator.StringToHash("pickup_floor"),
            PICKUP_WALL_HASH = Animator.StringToHash("pickup_wall"),
            DROP_TOOL_HASH = Animator.StringToHash("drop_tool"),
            HAS_HEAVY_TOOL_HASH = Animator.StringToHash("has_heavy_tool"),
            CLIMB_LONG_HASH = Animator.StringToHash("climb_long"),
            CLIMB_WIDE_HASH = Animator.StringToHash("climb_wide"),
            CLIMB_FLOATING_LONG_HASH = Animator.StringToHash("climb_floating_long"),
            CLIMB_FLOATING_WIDE_HASH = Animator.StringToHash("climb_floating_wide"),
            JUMP_DOWN_HASH = Animator.StringToHash("jump_down"),
            JUMP_HEIGHT_HASH = Animator.StringToHash("jump_height"),
            JUMP_FLOATING_WIDE_HASH = Animator.StringToHash("jump_floating_wide"),
            JUMP_FLOATING_LONG_HASH = Animator.StringToHash("jump_floating_long"),
            CLIMB_STAIRS_UP_HASH = Animator.StringToHash("climb_stairs_up"),
            CLIMB_STAIRS_DOWN_HASH = Animator.StringToHash("climb_stairs_down"),
            CLIMB_STAIRS_UP_TOP_HASH = Animator.StringToHash("climb_stairs_up_top"),
            CLIMB_STAIRS_UP_BOTTOM_HASH = Animator.StringToHash("climb_stairs_up_bottom"),
            CLIMB_STAIRS_DOWN_TOP_HASH = Animator.StringToHash("climb_stairs_down_top"),
            CLIMB_STAIRS_DOWN_BOTTOM_HASH = Animator.StringToHash("climb_stairs_down_bottom"),
            ENTER_WATER_HASH = Animator.StringToHash("enter_water"),
            ACTIVATE_HASH = Animator.StringToHash("activate"),
            BREAK_FRONT_HASH = Animator.StringToHash("break_front"),
            BREAK_BACK_HASH = Animator.StringToHash("break_back"),
            INPUT_PENDING_HASH = Animator.StringToHash("input_pending"),
            ELECTROCUTE_HASH = Animator.StringToHash("electrocute"),
            EXECUTOR_PHASE_COMPLETE = Animator.StringToHash("executor_phase_complete"),
            ELECTROCUTE_INTERACT_HASH = Animator.StringToHash("electrocute_interact"),
            FLIP_PUSH_PULL_DIRECTION_HASH = Animator.StringToHash("180"),
            FLOATING_HASH = Animator.StringToHash("floating"),
            PICKUP_PLANK_HASH = Animator.StringToHash("pickup_plank"),
            PICKUP_PLANK_WALL_HASH = Animator.StringToHash("pickup_plank_wall"),
            DROP_PLANK_HASH = Animator.StringToHash("drop_plank"),
            GATHER_DATA_HASH = Animator.StringToHash("gathering_data"),
            ENTER_VEHICLE_LEFT_HASH = Animator.StringToHash("enter_vehicle_left"),
            ENTER_VEHICLE_RIGHT_HASH = Animator.StringToHash("enter_vehicle_right"),
            EXIT_VEHICLE_LEFT_HASH = Animator.StringToHash("exit_vehicle_left"),
            EXIT_VEHICLE_RIGHT_HASH = Animator.StringToHash("exit_vehicle_right"),
            BARREL_KICK_WIDE_HASH = Animator.StringToHash("barrel_kick_wide"),
            BARREL_KICK_LONG_HASH = Animator.StringToHash("barrel_kick_long"),
            FLOOR_CRACK_HASH = Animator.StringToHash("floor_crack"),
            FLOOR_COLLAPSE_HASH = Animator.StringToHash("floor_collapse"),
            DRIVE_FORWARD_HASH = Animator.StringToHash("drive_forward"),
            DRIVE_BACKWARD_HASH = Animator.StringToHash("drive_backward"),
            STOP_FALLING_HASH = Animator.StringToHash("stop_falling"),
            ELECTROCUTE_LIGHTNING_HASH = Animator.StringToHash("electrocute_lightning"),
            BURN_HASH = Animator.StringToHash("burn"),
            LANTERN_PICKUP_HASH = Animator.StringToHash("lantern_pickup"),
            LANTERN_THROW_HASH = Animator.StringToHash("lantern_throw"),
            CART_HASH = Animator.StringToHash("cart");


        /// <summary>
        /// The same string always gives the same hash. ROBOT_180_HASH therefore equals
        /// FLIP_PUSH_PULL_DIRECTION_HASH, since both hash "180", and either field can be used
        /// wherever that int is expected.
        /// </summary>
        public static readonly int
            ROBOT_AWAKE_HASH = Animator.StringToHash("awake"),
            ROBOT_SLEEP_HASH = Animator.StringToHash("sleep"),
            ROBOT_MOVE_HASH = Animator.StringToHash("move"),
            ROBOT_RIGHT_HASH = Animator.StringToHash("right"),
            ROBOT_LEFT_HASH = Animator.StringToHash("left"),
            ROBOT_180_HASH = Animator.StringToHash("180"),
            ROBOT_DIE_HASH = Animator.StringToHash("die");

        /// <summary>
        /// LEFT_HASH and RIGHT_HASH hash the same strings as ROBOT_LEFT_HASH and ROBOT_RIGHT_HASH,
        /// so each pair holds identical values. WAS_WIDE_HASH and WAS_LONG_HASH name parameters
        /// alongside the wide and long action variants above.
        /// </summary>
        public static readonly int
            WAS_WIDE_HASH = Animator.StringToHash("was_wide"),
            WAS_LONG_HASH = Animator.StringToHash("was_long"),
            LEFT_HASH = Animator.StringToHash("left"),
            RIGHT_HASH = Animator.StringToHash("right"),
            SPEED_MULTIPLIER = Animator.StringToHash("speed_multiplier");
    }
}
