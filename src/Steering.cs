/*
 * Static steering helpers in the classic seek, flee, wander, pursuit and evade style, which turn a
 * current direction and speed into a correction vector. Most of them treat direction times speed
 * as the current velocity and return the desired velocity minus that current velocity. Wander
 * instead returns a point ahead plus a drifting offset. The two avoidance helpers scale a flee by
 * inverse squared distance and by AIAvoidCollisionForce.
 */
using UnityEngine;

public class Steering : MonoBehaviour {
    public static Vector2 Seek(Vector2 direction, Vector2 target, Vector2 position, float speed) {
        // A target at the same position normalizes to zero, which leaves only the negated current
        // velocity.
        Vector2 desired_velocity = (target - position).normalized;
        desired_velocity *= speed;
        Vector2 steering = (desired_velocity - direction * speed);
        return steering;
    }

    public static Vector2 SeekTheCenterOfTheMap(Vector2 direction, Vector2 position, float speed) {
        Vector2 desired_velocity = Vector2.zero - position;
        desired_velocity.Normalize();
        desired_velocity *= speed;
        Vector2 steering = (desired_velocity - direction * speed);
        return steering;
    }

    public static Vector2 Flee(Vector2 direction, Vector2 target, Vector2 position, float speed) {
        Vector2 desired_velocity = position - target;
        desired_velocity.Normalize();
        desired_velocity *= speed;
        Vector2 steering = (desired_velocity - direction * speed);
        return steering;
    }

    public static Vector2 Wander(Vector2 direction, float AICircleDistance, float AICircleRadius, float AngleChange, ref Vector2 displacement) {
        // The caller keeps displacement between calls, and a zero value starts a new random
        // offset.
        if (displacement == Vector2.zero) {
            displacement = Random.insideUnitCircle;
            displacement = displacement * AICircleRadius;
        } else {
            // Turns the offset by a random angle in degrees between -AngleChange/2 and
            // +AngleChange/2, then restores its length to the radius.
            displacement = GameManager.Rotate(displacement, (Random.Range(0f, 1f) * AngleChange) - (AngleChange * 0.5f));
            displacement = displacement.normalized * AICircleRadius;
        }

        Vector2 steering = direction;
        steering *= AICircleDistance;
        steering = steering + displacement;

        return steering;
    }

    public static Vector2 Pursuit(Vector2 direction, Vector2 target, Vector2 position, float mySpeed, float targetSpeed, Vector2 targetDirection) {
        // Predicts where the target will be by scaling its motion with distance over own speed, so
        // farther targets are led further.
        float lookAheadParameter = Vector2.Distance(target, position) / mySpeed * Time.deltaTime;

        Vector2 lookAheadTarget = target + (targetDirection * targetSpeed * Time.deltaTime * lookAheadParameter);
        return Seek(direction, lookAheadTarget, position, mySpeed);
    }

    public static Vector2 Evade(Vector2 direction, Vector2 target, Vector2 position, float speed, Vector2 targetDirection, float targetSpeed) {
        float lookAheadParameter = Vector2.Distance(target, position) / speed * Time.deltaTime;

        Vector2 lookAheadTarget = target + (targetDirection * targetSpeed * Time.deltaTime * lookAheadParameter);
        return Flee(direction, lookAheadTarget, position, speed);
    }

    public static Vector2 AvoidCollision(Collider2D obstacle, Vector2 direction, float speed, Vector2 position) {
        Vector2 steering = Vector2.zero;
        if (obstacle != null) {
            Vector2 closestPoint = obstacle.bounds.ClosestPoint(position);
            steering = Flee(direction, closestPoint, position, speed);
            // When the position is inside the bounds, the closest point equals it, so the division
            // is skipped.
            if (closestPoint != position)
                steering /= (closestPoint - position).sqrMagnitude;
            steering *= Values.Instance.AIAvoidCollisionForce;
        }
        return steering;
    }

    public static Vector2 SetAngle(Vector2 vec, float value) {
        float len = vec.magnitude;
        vec.x = Mathf.Cos(value) * len;
        vec.y = Mathf.Sin(value) * len;
        return vec;
    }

    public static Vector2 RunAwayFromBorder(Vector2 direction, Vector2 position, float speed) {
        Vector2 steering = Vector2.zero;
        Vector2 target = position;
        bool needToTurn = false;
        // This is the same as x lying beyond the right edge at AreaSize/2; the shifted point lies
        // one unit further outside.
        if (position.x + 1f > Values.Instance.AreaSize / 2 + 1f) {
            needToTurn = true;
            position.x++;
        } else if (position.x - 1f < -Values.Instance.AreaSize / 2 - 1f) {
            needToTurn = true;
            position.x--;
        }
        if (position.y + 1f > Values.Instance.AreaSize / 2 + 1f) {
            needToTurn = true;
            position.y++;
        } else if (position.y - 1f < -Values.Instance.AreaSize / 2 - 1f) {
            needToTurn = true;
            position.y--;
        }


        if (needToTurn) {
            // Flees from the outside point toward the original position. Example: in an area of
            // 100 at x 51 the steering points toward negative x, and the squared offset is 1 on
            // one axis or 2 at a corner.
            steering = Flee(direction, position, target, speed);
            steering /= (target - position).sqrMagnitude;
            steering *= Values.Instance.AIAvoidCollisionForce;
        }
        return steering;
    }
}
