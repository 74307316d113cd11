; Stand-in for ananzi's hard AI (ai2)
