/*
 * A seconds counter polled from Update. Start, Pause and Stop move it between states, and while it
 * is running it fires the tick delegate with the count once more than 1000 timestamp units pass
 * since the last tick.
 */
using System;
using VelbeTec;

public class CLock {
    public enum Status {
        Stop,
        Pause,
        Running
    }

    public delegate void Tick(long passedSeconds);

    private Status _status = Status.Stop;

    private long _lastTickTimeStamp;

    private long _passedSeconds;

    public Tick tick;

    public void Update() {
        if (_status != Status.Running) {
            return;
        }

        long currentTimestamp = TimeUtils.GetCurrentTimestamp();
        // After Start from Stop the stamp is 0, so the count drops to -1 and the check below
        // passes at once. The first tick reports 0, and later ticks report 1, 2, 3.
        if (_lastTickTimeStamp == 0L) {
            _passedSeconds = -1L;
        }

        if (currentTimestamp - _lastTickTimeStamp > 1000) {
            _passedSeconds++;
            _lastTickTimeStamp = TimeUtils.GetCurrentTimestamp();
            tick(_passedSeconds);
        }
    }

    /// <summary>
    /// Pausing keeps the count and the last stamp. After a long pause, the first Update fires one
    /// tick right away and adds only one second.
    /// </summary>
    public void Pause() {
        if (_status == Status.Running) {
            _status = Status.Pause;
        }
    }

    public void Stop() {
        _status = Status.Stop;
    }

    public void Start() {
        switch (_status) {
        case Status.Stop:
            _passedSeconds = 0L;
            _lastTickTimeStamp = 0L;
            _status = Status.Running;
            break;
        case Status.Pause:
            _status = Status.Running;
            break;
        default:
            throw new ArgumentOutOfRangeException();
        case Status.Running:
            break;
        }
    }
}
